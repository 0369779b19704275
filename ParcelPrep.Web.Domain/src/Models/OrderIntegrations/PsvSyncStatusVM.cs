namespace ParcelPrep.Web.Domain.Models.OrderIntegrations
{
    /// <summary>
    /// The state of a sync of a sub client.
    /// </summary>
    public class PsvSyncStatusVM
    {
        public int PsvSyncStatusId { get; set; }
        public int SubClientId { get; set; }
        public string SyncType { get; set; }
        public string Status { get; set; }
        public int TotalRecords { get; set; }
        public int ProcessedRecords { get; set; }
        public DateTime? LastRunDateTime { get; set; }
        public bool ManualSyncRequested { get; set; }
    }
}
