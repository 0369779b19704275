/*
 * Holds one shipment row of an order import as plain strings for the sender and recipient
 * addresses, plus a description and a quantity.
 */
namespace ParcelPrep.Web.Domain.Models.OrderShipments
{
    /// <summary>
    /// A shipment of an imported order, as read from the import.
    /// </summary>
    public class ImportOrderShipmentVM
    {
        public string OrderShipmentNumber { get; set; }
        public string FromName { get; set; }
        public string FromFirm { get; set; }
        public string FromAddressLine1 { get; set; }
        public string FromAddressLine2 { get; set; }
        public string FromCity { get; set; }
        public string FromState { get; set; }
        /// <summary>
        /// Zip5 and Zip4 are kept as separate strings, so leading zeros survive and no format is
        /// checked here.
        /// </summary>
        public string FromZip5 { get; set; }
        public string FromZip4 { get; set; }
        public string FromPhone { get; set; }
        public string ToName { get; set; }
        public string ToFirm { get; set; }
        public string ToAddressLine1 { get; set; }
        public string ToAddressLine2 { get; set; }
        public string ToCity { get; set; }
        public string ToState { get; set; }
        public string ToZip5 { get; set; }
        public string ToZip4 { get; set; }
        public string ToPhone { get; set; }
        public string Description { get; set; }
        /// <summary>
        /// A non-nullable int, so a shipment read without a quantity holds 0.
        /// </summary>
        public int Quantity { get; set; }
    }
}
