// Stand-in for the maker's common library: how a markup is computed and when it applies.
// The callers use several names for the same comparison; those names are aliases here.
namespace DaldeZoCore.ParcelPrepExtensions.Models.Markup
{
    public enum MarkupType
    {
        Flat,
        Percentage,
        OtherRate,
        UspsCommercial,
        USPSCommercial = UspsCommercial
    }

    public enum MarkupComparison
    {
        Between,
        GreaterThan,
        GreaterThanEqual,
        GreaterThanEqualTo = GreaterThanEqual,
        GreaterThanOrEqual = GreaterThanEqual,
        LessThan,
        LessThanEqual,
        LessThanEqualTo = LessThanEqual,
        LessThanOrEqual = LessThanEqual,
        Class,
        Destination,
        Zone,
        GreaterThanWeight,
        GreaterThanWeightAndZone
    }
}
