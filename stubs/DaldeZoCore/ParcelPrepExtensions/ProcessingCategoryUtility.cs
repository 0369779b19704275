// Stand-in for the maker's common library: the USPS processing category of a package.
// Categories are those of DisplayModelUtility: -1 N/A (any carrier but USPS), 0 cards, 1 letters,
// 2 flats, 3 machinable parcel, 5 non-machinable parcel.
namespace DaldeZoCore.ParcelPrepExtensions.Utilities
{
    public static class ProcessingCategoryUtility
    {
        public static int GetProcessingCategory(string packageContainerType, string carrier)
        {
            if (!string.IsNullOrEmpty(carrier) && !string.Equals(carrier, "USPS", StringComparison.OrdinalIgnoreCase))
            {
                return -1;
            }
            return GetProcessingCategoryForRest(packageContainerType, carrier);
        }

        public static int GetProcessingCategoryForRest(string packageContainerType, string carrier)
        {
            string type = (packageContainerType ?? string.Empty).ToUpperInvariant();
            if (type.Contains("CARD")) return 0;
            if (type.Contains("LETTER")) return 1;
            if (type.Contains("FLAT")) return 2;
            if (type.Contains("NON_MACHINABLE") || type.Contains("NONMACHINABLE")) return 5;
            return 3;
        }
    }
}
