// Stand-in for the maker's common library: address helpers.
using System.Text.RegularExpressions;

namespace DaldeZoCore.Common.Utilities
{
    public static class AddressUtility
    {
        /// <summary>
        /// Splits "City, ST 12345-6789" (comma optional) into city, state and zip. Parts that
        /// cannot be found are empty.
        /// </summary>
        public static (string city, string state, string zip) ParseCityStateZip(string cityStateZip)
        {
            var match = Regex.Match(cityStateZip ?? string.Empty, @"^\s*(.*?)[\s,]+([A-Za-z]{2})\s+(\d{5}(?:-?\d{4})?)\s*$");
            if (!match.Success)
            {
                return ((cityStateZip ?? string.Empty).Trim(), string.Empty, string.Empty);
            }
            return (match.Groups[1].Value.Trim().TrimEnd(','), match.Groups[2].Value.ToUpperInvariant(), match.Groups[3].Value);
        }
    }
}
