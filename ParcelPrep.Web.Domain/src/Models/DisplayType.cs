namespace ParcelPrep.Web.Domain.Models
{
    /// <summary>
    /// Which columns a package detail report or export shows.
    /// </summary>
    public enum DisplayType
    {
        Default,
        Carrier,
        ServiceType
    }
}
