// Stand-in for the sign-in service's user management SDK (Auth0.ManagementApi): users, roles and requests.
namespace Auth0.ManagementApi.Models
{
    public class User
    {
        public string UserId { get; set; }
        public string Email { get; set; }
        public string FullName { get; set; }
        public bool? Blocked { get; set; }
        public bool? EmailVerified { get; set; }

        /// <summary>
        /// Free-form values kept with the user (clientName, siteName, subClientName here).
        /// </summary>
        public dynamic UserMetadata { get; set; }
    }

    public class Role
    {
        public string Id { get; set; }
        public string Name { get; set; }
    }

    public class Ticket
    {
        /// <summary>
        /// The address of the ticket.
        /// </summary>
        public string Value { get; set; }
    }

    public class GetUsersRequest
    {
        /// <summary>
        /// A search such as user_id:abc; empty lists every user.
        /// </summary>
        public string Query { get; set; }
    }

    public class GetRolesRequest
    {
    }

    public class UserCreateRequest
    {
        public string Connection { get; set; }
        public string Email { get; set; }
        public string FullName { get; set; }
        public string Password { get; set; }
        public dynamic UserMetadata { get; set; }
        public bool? VerifyEmail { get; set; }
    }

    public class UserUpdateRequest
    {
        public bool? Blocked { get; set; }
        public string FullName { get; set; }
        public dynamic UserMetadata { get; set; }
    }

    public class AssignRolesRequest
    {
        public string[] Roles { get; set; }
    }

    public class PasswordChangeTicketRequest
    {
        public string ClientId { get; set; }
        public string ConnectionId { get; set; }
        public string Email { get; set; }
        public bool? MarkEmailAsVerified { get; set; }
    }
}
