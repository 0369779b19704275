/*
 * Holds a user id and an active group id for a copy operation.
 */
namespace ParcelPrep.Web.Domain.Models
{
    public class ActiveGroupCopyRequest
    {
        public string UserId { get; set; } = null!;
        public int ActiveGroupId { get; set; }
    }
}
