// Stand-in for the maker's common library: string helpers.
namespace DaldeZoCore.Common.Utilities
{
    public static class StringUtility
    {
        /// <summary>
        /// True when the string holds a character other than white space.
        /// </summary>
        public static bool HasValue(this string value)
        {
            return !string.IsNullOrWhiteSpace(value);
        }

        /// <summary>
        /// True when the string is null, empty or white space.
        /// </summary>
        public static bool HasNoValue(this string value)
        {
            return string.IsNullOrWhiteSpace(value);
        }
    }
}
