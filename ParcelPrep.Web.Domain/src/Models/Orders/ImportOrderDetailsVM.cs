namespace ParcelPrep.Web.Domain.Models.Orders
{
    /// <summary>
    /// Details of an imported order (no member is read yet).
    /// </summary>
    public class ImportOrderDetailsVM
    {
    }
}
