// Stand-in for the maker's common library: the service levels a package or order can ask for
// instead of a carrier and service type.
namespace DaldeZoCore.ParcelPrepExtensions.Utilities
{
    public static class ServiceLevelUtility
    {
        /// <summary>
        /// The service level codes, slowest first.
        /// </summary>
        public static IEnumerable<string> ServiceLevelList { get; } = new[] { "ECONOMY", "GROUND", "TWO_DAY", "OVERNIGHT" };

        /// <summary>
        /// The code as words, e.g. "TWO_DAY" gives "Two Day"; null gives an empty string.
        /// </summary>
        public static string ServiceLevelDisplay(string serviceLevel)
        {
            var words = (serviceLevel ?? string.Empty).Split('_', StringSplitOptions.RemoveEmptyEntries);
            return string.Join(" ", words.Select(w => char.ToUpperInvariant(w[0]) + w.Substring(1).ToLowerInvariant()));
        }
    }
}
