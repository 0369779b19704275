// Stand-in for the maker's common library: string helpers.
using System.Text;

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

        /// <summary>
        /// The UTF-8 bytes of the string in base 64; null stays null.
        /// </summary>
        public static string ConvertToBase64(this string value)
        {
            return value == null ? null : Convert.ToBase64String(Encoding.UTF8.GetBytes(value));
        }

        /// <summary>
        /// Reads base 64 back into the UTF-8 string; null stays null.
        /// </summary>
        public static string ConvertFromFromBase64(string value)
        {
            return value == null ? null : Encoding.UTF8.GetString(Convert.FromBase64String(value));
        }
    }
}
