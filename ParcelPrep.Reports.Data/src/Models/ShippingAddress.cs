/*
 * Stores a client's shipping address with column lengths sized to each field: two characters for
 * State, five and four for the ZIP parts, and 120 for the name and street lines. Each address
 * belongs to exactly one Client through FkClientId, and IsDefault is a plain flag that nothing in
 * this class limits to one address.
 */
using System.ComponentModel.DataAnnotations;

namespace ParcelPrep.Reports.Data.Models
{
	public class ShippingAddress : Entity
	{
		[StringLength(120)]
        public string Name { get; set; }
		
		[StringLength(120)]
        public string Firm { get; set; }
		
		[StringLength(120)]
        public string AddressLine1 { get; set; }
		
		[StringLength(120)]
        public string AddressLine2 { get; set; }
		
		[StringLength(120)]
        public string City { get; set; }
		
		[StringLength(2)]
        public string State { get; set; }
		
		[StringLength(5)]
        public string Zip5 { get; set; }
		
		[StringLength(4)]
        public string Zip4 { get; set; }
		
		[StringLength(24)]
        public string Phone { get; set; }
		
		[StringLength(80)]
        public string EmailAddress { get; set; }
		
		[StringLength(50)]
        public string Type { get; set; }

        public bool IsDefault { get; set; }

		/// <summary>
		/// Non-nullable key, so the Client relationship is required, and EF Core's default for a
		/// required relationship is cascade delete.
		/// </summary>
		public int FkClientId { get; set; }
		
		public virtual Client FkClient { get; set; } = null!;
    }
}
