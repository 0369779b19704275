namespace ParcelPrep.Web.Domain.Interfaces
{
    /// <summary>
    /// Marks a row model shown in a grid.
    /// </summary>
    public interface IGridItem
    {
    }
}
