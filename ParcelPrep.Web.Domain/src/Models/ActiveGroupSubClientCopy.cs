/*
 * Pairs an active group id with a subclient name and a description.
 */
namespace ParcelPrep.Web.Domain.Models
{
    public class ActiveGroupSubClientCopy
    {
        public int ActiveGroupId { get; set; }
        public string SubClientName { get; set; }
        public string Description { get; set; }

    }
}
