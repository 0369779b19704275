using System.ComponentModel.DataAnnotations;

namespace ParcelPrep.Web.Domain.Models
{
    /// <summary>
    /// An address book entry of a client, of type FROM or TO.
    /// </summary>
    public class ShippingAddressVM
    {
        public int? Id { get; set; }
        public int FkClientId { get; set; }
        public string Type { get; set; }
        public string Name { get; set; }
        public string Firm { get; set; }
        public string AddressLine1 { get; set; }
        public string AddressLine2 { get; set; }
        public string City { get; set; }
        public string State { get; set; }
        public string Zip5 { get; set; }
        public string Zip4 { get; set; }
        public string Phone { get; set; }
        public string EmailAddress { get; set; }
        public bool IsDefault { get; set; }
        public bool IsPoBox { get; set; }
        public bool IsResidential { get; set; }

        /// <summary>
        /// True when the address has a name or firm, a first address line, a city, a state and a
        /// five-digit zip.
        /// </summary>
        public static bool ShippingAddressIsMinimallyValid(ShippingAddressVM address)
        {
            return address != null
                && (!string.IsNullOrWhiteSpace(address.Name) || !string.IsNullOrWhiteSpace(address.Firm))
                && !string.IsNullOrWhiteSpace(address.AddressLine1)
                && !string.IsNullOrWhiteSpace(address.City)
                && !string.IsNullOrWhiteSpace(address.State)
                && address.Zip5 != null && address.Zip5.Length == 5 && address.Zip5.All(char.IsDigit);
        }
    }
}
