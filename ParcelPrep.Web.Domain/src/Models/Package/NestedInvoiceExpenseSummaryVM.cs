/*
 * Totals invoice figures per processed date for the given sites, sub clients and dates. Count,
 * Cost, Charge and fee are stored, and both totals are derived on each read.
 */
namespace ParcelPrep.Web.Domain.Models.Package
{
    public class NestedInvoiceExpenseSummaryVM
    {
        public string Sites { get; set; }
        public string SubClients { get; set; }
        public DateTime StartDate { get; set; }
        public DateTime EndDate { get; set; }
        public int Count { get; set; }
        public DateTime ProcessedDate { get; set; }
        public decimal Cost { get; set; }
        public decimal Charge { get; set; }
        public decimal ExtraServiceFee { get; set; }
        public decimal TotalCost
        {
            get
            {
                if(Cost != 0.00M)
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
                // The fee is always added, even when Charge is zero: Charge 0 with fee 1.50 gives
                // 1.50.
                return Charge + ExtraServiceFee;
            }
        }
    }
}
