/*
 * Holds a user id, an active group id, and the sub-client name and description for the copy.
 */
namespace ParcelPrep.Web.Domain.Models
{
    public class ActiveGroupCopyToSubClientRequest
    {
        public string UserId { get; set; } = null!;
        public int ActiveGroupId { get; set; }
        public string SubClientName { get; set; } = null!;
        public string Description { get; set; } = null!;
    }
}
