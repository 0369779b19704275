using ParcelPrep.Web.Domain.Models;
using ParcelPrep.Web.Domain.Models.Infrastructure;
using DaldeZoCore.Common.Models;

namespace ParcelPrep.Web.Domain.Interfaces
{
    /// <summary>
    /// Users of the sign-in service: list, create, update, block and invite.
    /// </summary>
    public interface IUserProcessor
    {
        Task<PaginatedResult<UserVM.Index>> GetUsersAsync(int page);
        Task<IResult> BlockOrUnblockUser(string userId);
        Task<IResult> CreateUserAsync(UserVM.Edit creationRequest);
        Task<IResult> UpdateUserAsync(UserVM.Edit user);
        Task<IResult<UserVM.Edit>> GetUserByIdAsync(string UserId);
        Task<IResult<string>> SendUserInviteEmailAsync(string email);
    }
}
