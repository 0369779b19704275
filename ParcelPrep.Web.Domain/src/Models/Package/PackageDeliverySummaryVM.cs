/*
 * Rolls per-package delivery details into one summary row. The constructor fixes the counts once,
 * and each percentage is recomputed on read from its count and PackageCount. The parameterless
 * constructor leaves every count at zero.
 */
using ParcelPrep.Web.Shared.Models;

namespace ParcelPrep.Web.Domain.Models.Package
{
    public class PackageDeliverySummaryVM : ServiceTypeDisplayVM
    {
        public PackageDeliverySummaryVM()
        {
        }

        /// <summary>
        /// Counts the delivery days of the packages; site and sub client come from the first one.
        /// Day1Pkgs also takes same-day deliveries and Day7Pkgs seven days or more; AvgDays averages
        /// over delivered packages only.
        /// </summary>
        public PackageDeliverySummaryVM(IEnumerable<PackageDeliverySummaryDetailsVM> details)
        {
            // Builds the list once so the passes below do not enumerate the source again. A null
            // argument makes ToList throw.
            var list = details.ToList();
            // A package with a DeliveryDate but no ProcessedDate has null DeliveryDays. It is left
            // out here and from every day bucket, but DeliveredPkgs still counts it.
            var delivered = list.Where(p => p.DeliveryDate.HasValue && p.DeliveryDays.HasValue).ToList();
            // With an empty list these three stay null and every count is zero.
            this.Site = list.FirstOrDefault()?.SiteName;
            this.SubClient = list.FirstOrDefault()?.SubClientName;
            this.SubClientDescription = list.FirstOrDefault()?.SubClientDescription;
            this.PackageCount = list.Count;
            // Null DeliveryDays compares false in each test, so undelivered packages fall in no
            // day bucket.
            this.Day1Pkgs = list.Count(p => p.DeliveryDays <= 1);
            this.Day2Pkgs = list.Count(p => p.DeliveryDays == 2);
            this.Day3Pkgs = list.Count(p => p.DeliveryDays == 3);
            this.Day4Pkgs = list.Count(p => p.DeliveryDays == 4);
            this.Day5Pkgs = list.Count(p => p.DeliveryDays == 5);
            this.Day6Pkgs = list.Count(p => p.DeliveryDays == 6);
            this.Day7Pkgs = list.Count(p => p.DeliveryDays >= 7);
            this.DeliveredPkgs = list.Count(p => p.DeliveryDate.HasValue);
            // The sum is cast to decimal before dividing, so fractions survive: days 1, 2 and 4
            // give 7 / 3, about 2.33.
            this.AvgDays = delivered.Count == 0 ? 0 : (decimal)delivered.Sum(p => p.DeliveryDays.Value) / delivered.Count;
            this.NoSTCPkgs = list.Count(p => !p.DeliveryDate.HasValue);
        }

        public string Site { get; set; }
        public string SubClient { get; set; }
        public string SubClientDescription { get; set; }
        /// <summary>
        /// The constructor does not set these dates or UseAcceptanceScan.
        /// </summary>
        public DateTime StartDate { get; set; }
        public DateTime EndDate { get; set; }
        public bool UseAcceptanceScan { get; set; }
        public int PackageCount { get; set; }
        public int Day1Pkgs { get; set; }

        /// <summary>
        /// For example, 3 of 8 packages gives 100 × 3 / 8 = 37.5. An empty summary gives 0 instead
        /// of dividing by zero.
        /// </summary>
        public decimal Day1Pct { get => PackageCount != 0 ? 100M * Day1Pkgs / PackageCount : 0.00M; }
        public int Day2Pkgs { get; set; }
        public decimal Day2Pct { get => PackageCount != 0 ? 100M * Day2Pkgs / PackageCount : 0.00M; }
        public int Day3Pkgs { get; set; }
        public decimal Day3Pct { get => PackageCount != 0 ? 100M * Day3Pkgs / PackageCount : 0.00M; }
        public int Day4Pkgs { get; set; }
        public decimal Day4Pct { get => PackageCount != 0 ? 100M * Day4Pkgs / PackageCount : 0.00M; }
        public int Day5Pkgs { get; set; }
        public decimal Day5Pct { get => PackageCount != 0 ? 100M * Day5Pkgs / PackageCount : 0.00M; }
        public int Day6Pkgs { get; set; }
        public decimal Day6Pct { get => PackageCount != 0 ? 100M * Day6Pkgs / PackageCount : 0.00M; }
        public int Day7Pkgs { get; set; }
        public decimal Day7Pct { get => PackageCount != 0 ? 100M * Day7Pkgs / PackageCount : 0.00M; }
        public int DeliveredPkgs { get; set; }
        public decimal DeliveredPct { get => PackageCount != 0 ? 100M * DeliveredPkgs / PackageCount : 0.00M; }
        public decimal AvgDays { get; set; }
        public int NoSTCPkgs { get; set; }
        public decimal NoSTCPct { get => PackageCount != 0 ? 100M * NoSTCPkgs / PackageCount : 0.00M; }
    }
}
