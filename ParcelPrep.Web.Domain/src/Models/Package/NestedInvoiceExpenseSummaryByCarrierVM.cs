/*
 * Totals invoice figures for one carrier across the given sites, sub clients and date range. The
 * two totals are computed on each read, not stored.
 */
namespace ParcelPrep.Web.Domain.Models.Package
{
    public class NestedInvoiceExpenseSummaryByCarrierVM
    {
        public string Sites { get; set; }
        public string SubClients { get; set; }
        public DateTime StartDate { get; set; }
        public DateTime EndDate { get; set; }
        public int Count { get; set; }
        public string Carrier { get; set; }
        public decimal Cost { get; set; }
        public decimal Charge { get; set; }
        public decimal ExtraServiceFee { get; set; }
        public decimal TotalCost
        {
            get
            {
                // A zero Cost gives a zero TotalCost even when there is a fee: Cost 0 with fee
                // 1.50 gives 0, and Cost 4.00 with fee 1.50 gives 5.50.
                if (Cost != 0.00M)
                {
                    return Cost + ExtraServiceFee;
                }

                return 0.00M;
            }
        }
        public decimal TotalCharge
        {
            get
            {
                return Charge + ExtraServiceFee;
            }
        }
    }
}
