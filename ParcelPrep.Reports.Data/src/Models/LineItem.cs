/*
 * Records processing totals and an amount collected for one line. Its keys are nullable, so the
 * line may lack a sub-client or a subscription add-on.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace ParcelPrep.Reports.Data.Models
{
    public class LineItem : Entity
    {
        public int? FkSubClientId { get; set; }
        
        public int? FkRecurlySubscriptionAddOnId { get; set; }

        [StringLength(50)]
        public string Type { get; set; }

        [StringLength(50)]
        public string Carrier { get; set; }

        [StringLength(100)]
        public string Description { get; set; }

        /// <summary>
        /// TotalPackages and TotalProcessed are nullable, but TotalExceptions is not, so a missing
        /// exception count reads as 0 rather than null.
        /// </summary>
        public int? TotalPackages { get; set; }

        public int? TotalProcessed { get; set; }

        public int TotalExceptions { get; set; }

        public decimal TotalCollected { get; set; }

        public DateTime ProcessedDateUtc { get; set; }

        public virtual SubClient FkSubClient { get; set; }
        
        public virtual RecurlySubscriptionAddOn FkRecurlySubscriptionAddOn { get; set; }
    }
}
