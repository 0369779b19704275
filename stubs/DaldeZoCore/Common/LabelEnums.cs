// Stand-in for the maker's common library: label formats and the service types a package search
// treats apart.
namespace DaldeZoCore.Common.Models
{
    /// <summary>
    /// The formats a label is printed in; a package's OutputLabelType holds the name.
    /// </summary>
    public enum PrintTypes
    {
        PDF,
        ZPL
    }

    /// <summary>
    /// Service types that a package search shows differently; the name is the service type code.
    /// </summary>
    public enum ServiceTypesForSearch
    {
        FIRST_CLASS
    }
}
