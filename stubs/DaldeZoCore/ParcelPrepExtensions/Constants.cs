// Stand-in for the maker's common library: shared constants.
namespace DaldeZoCore.ParcelPrepExtensions
{
    public static class Constants
    {
        /// <summary>
        /// The kinds of rate a service type can be priced by: a service type's RateTypesMask sets
        /// bit (int)kind for each kind it offers. None (also NONE, Unknown) names no kind, and
        /// selects every service type.
        /// </summary>
        public enum RateType
        {
            None = 0,
            NONE = None,
            Unknown = None,
            Other = 1
        }

        public static class ContainerConstants
        {
            public const string ClosedStatus = "CLOSED";
            public const string ManifestedStatus = "MANIFESTED";
        }

        public static class CarrierConstants
        {
            /// <summary>
            /// The carriers packages can be shipped with.
            /// </summary>
            public static readonly IEnumerable<string> ValidPackageCarriers = new[] { "USPS", "UPS", "FEDEX" };
        }

        public static class PackageContainerTypeConstants
        {
            /// <summary>
            /// True for the carriers' flat rate containers (envelopes and boxes), whose
            /// measurements are fixed.
            /// </summary>
            public static bool IsPackageContainerTypeFlatRate(string packageContainerType)
            {
                return packageContainerType != null && packageContainerType.Contains("FLAT_RATE", StringComparison.OrdinalIgnoreCase);
            }
        }
    }
}
