/*
 * Holds one synced invoice as flat properties: its identifiers and times, the bill-to and ship-to
 * addresses as parallel sets of strings, a Completed flag and its jobs.
 */
namespace ParcelPrep.Web.Domain.Models.OrderIntegrations
{
    /// <summary>
    /// An invoice read from the order system, with its jobs.
    /// </summary>
    public class PsvInvoiceSyncVM
    {
        public int Id { get; set; }
        public int InvoiceId { get; set; }
        public string InvoiceNumber { get; set; }
        public DateTime Created { get; set; }
        public DateTime Modified { get; set; }
        public string Title { get; set; }
        public string AccountName { get; set; }
        public string ShippingMethodName { get; set; }
        public string BillToName { get; set; }
        public string BillToCompany { get; set; }
        /// <summary>
        /// Street, city, state, zip and phone are free strings with no format enforced here; the
        /// ship-to fields below mirror this set.
        /// </summary>
        public string BillToStreet1 { get; set; }
        public string BillToStreet2 { get; set; }
        public string BillToCity { get; set; }
        public string BillToState { get; set; }
        public string BillToZip { get; set; }
        public string BillToPhone { get; set; }
        public string ShipToName { get; set; }
        public string ShipToCompany { get; set; }
        public string ShipToStreet1 { get; set; }
        public string ShipToStreet2 { get; set; }
        public string ShipToCity { get; set; }
        public string ShipToState { get; set; }
        public string ShipToZip { get; set; }
        public string ShipToPhone { get; set; }
        public bool Completed { get; set; }
        /// <summary>
        /// Starts as an empty list rather than null, so callers can add jobs or iterate it without
        /// a null check unless something assigns null.
        /// </summary>
        public List<PsvJobSyncVM> PsvJobSyncs { get; set; } = new List<PsvJobSyncVM>();
    }
}
