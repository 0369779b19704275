/*
 * Maps one add-on of a subscription, tied to a SubClient, as an Entity Framework Core entity whose
 * string columns get fixed maximum lengths.
 */
using Microsoft.EntityFrameworkCore;
using System.ComponentModel.DataAnnotations;

namespace ParcelPrep.Reports.Data.Models
{
	/// <summary>
	/// The unique composite index lets an AddOnId repeat under another subscription or subclient,
	/// but saving a second row with the same subclient, subscription and add-on triple fails in the
	/// database.
	/// </summary>
	[Index(nameof(FkSubClientId), nameof(SubscriptionId), nameof(AddOnId), IsUnique = true)]
    public class RecurlySubscriptionAddOn : Entity
    {
        [StringLength(100)]
        public string SubscriptionId { get; set; }
        
        [StringLength(100)]
        public string AddOnId { get; set; }
        
        [StringLength(50)]
        public string Type { get; set; }

        [StringLength(100)]
        public string Description { get; set; }

        [StringLength(50)]
        public string AccountId { get; set; }

		public int FkSubClientId { get; set; }

		public virtual SubClient FkSubClient { get; set; } = null!;
    }
}
