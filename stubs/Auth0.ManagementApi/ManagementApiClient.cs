// Stand-in for the sign-in service's user management SDK (Auth0.ManagementApi): the client and its parts.
using Auth0.ManagementApi.Models;
using Auth0.ManagementApi.Paging;

namespace Auth0.ManagementApi
{
    /// <summary>
    /// The SDK's management client has many more member clients and methods; only these few exist
    /// here.
    /// </summary>
    public interface IManagementApiClient
    {
        IUsersClient Users { get; }
        IRolesClient Roles { get; }
        ITicketsClient Tickets { get; }
    }

    public interface IUsersClient
    {
        Task<IPagedList<User>> GetAllAsync(GetUsersRequest request, PaginationInfo pagination);
        Task<User> CreateAsync(UserCreateRequest request);
        Task<User> UpdateAsync(string id, UserUpdateRequest request);
        Task<IPagedList<Role>> GetRolesAsync(string userId);
        Task AssignRolesAsync(string userId, AssignRolesRequest request);
        Task RemoveRolesAsync(string userId, AssignRolesRequest request);
    }

    public interface IRolesClient
    {
        Task<IPagedList<Role>> GetAllAsync(GetRolesRequest request);
    }

    public interface ITicketsClient
    {
        Task<Ticket> CreatePasswordChangeTicketAsync(PasswordChangeTicketRequest request);
    }
}
