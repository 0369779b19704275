/*
 * Plain settable properties for one synced account: an Id beside a separate AccountId, the name
 * and status, the Created and Modified times and the WalkIn and Prospect flags.
 */
namespace ParcelPrep.Web.Domain.Models.OrderIntegrations
{
    /// <summary>
    /// An account read from the order system.
    /// </summary>
    public class PsvAccountSyncVM
    {
        public int Id { get; set; }
        public int AccountId { get; set; }
        public string AccountName { get; set; }
        public string AccountStatus { get; set; }
        public DateTime Created { get; set; }
        public DateTime Modified { get; set; }
        public bool WalkIn { get; set; }
        public bool Prospect { get; set; }
    }
}
