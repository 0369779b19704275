/*
 * Markers for the sender and recipient side: "FROM" and "TO".
 */
namespace ParcelPrep.Web.Shared.Models
{
	public static class ShippingAddressConstants
    {
		public const string From = "FROM";
		public const string To = "TO";
	}
}
