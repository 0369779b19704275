/*
 * Manages users through the Auth0 Management API client and maps Auth0 users to UserVM view
 * models, reading client, site and sub-client from user metadata. Apart from GetUsersAsync, which
 * has no try block, each method catches exceptions and returns a failed Result. BlockOrUnblockUser
 * reads a user through GetUserByIdAsync and writes it back through UpdateUserAsync, so a toggle
 * also re-sends the name and metadata and may reassign roles. Role handling treats the first
 * assigned role as the user's only role.
 */
using Auth0.ManagementApi;
using Auth0.ManagementApi.Models;
using Auth0.ManagementApi.Paging;
using Microsoft.Extensions.Configuration;
using ParcelPrep.Web.Domain.Interfaces;
using ParcelPrep.Web.Domain.Models;
using ParcelPrep.Web.Domain.Models.Infrastructure;
using DaldeZoCore.Common.Models;
using DaldeZoCore.Communications.Interfaces;


namespace ParcelPrep.Web.Domain.Processor
{
    public class UserProcessor : IUserProcessor
    {
        private readonly IManagementApiClient _managementApiClient;
        private IConfiguration _configuration;
        private IEmailService _email;
        public UserProcessor(IManagementApiClient managementApiClient, IConfiguration configuration, IEmailService email)
		{
            _managementApiClient = managementApiClient;
            _configuration = configuration;
            _email = email;
		}
        /// <summary>
        /// Callers pass a 1-based page and Auth0 paging is 0-based: page 3 asks for index 2, users
        /// 21–30 at 10 per page. Totals are requested so users.Paging.Total can fill the result.
        /// </summary>
        public async Task<PaginatedResult<UserVM.Index>> GetUsersAsync(int page)
		{
            var pagination = new PaginationInfo(page - 1, 10, true);
            var users = await _managementApiClient.Users.GetAllAsync(new GetUsersRequest { }, pagination);

            return PaginatedResult<UserVM.Index>.Success(users.Select(x => new UserVM.Index
            {
                UserId = x.UserId,
                Email = x.Email,
                FullName = x.FullName,
                Blocked = x.Blocked ?? false,
                ClientName = x.UserMetadata?.clientName,
                SiteName = x.UserMetadata?.siteName,
                SubClientName = x.UserMetadata?.subClientName,
                IsEmailVerified = x.EmailVerified
                
            }).ToList(), users.Paging.Total, page, 10);
        }
        /// <summary>
        /// Flips the current Blocked value and saves the whole user. Any exception from reading or
        /// using the looked-up user is reported only as the generic message in the catch.
        /// </summary>
        public async Task<IResult> BlockOrUnblockUser(string userId)
		{
            try
            {
                var getUser = await GetUserByIdAsync(userId);
                var user = getUser.Data;
                user.Blocked = !user.Blocked;
                // UpdateUserAsync reports failure through its result rather than throwing, so the
                // result is checked before the success message below is returned.
                var updateResult = await UpdateUserAsync(user);
                if (!updateResult.Succeeded)
                {
                    return updateResult;
                }
                // The text describes the state after the flip, so a user who was unblocked is
                // reported as "blocked".
                var result = user.Blocked == true ?  "blocked" : "unblocked";
                return Result.Success($"{user.Email} has been {result}");
            }
            catch (Exception)
            {

                return Result.Fail("Could not modify user");
            }
        }
        public async Task<IResult> CreateUserAsync(UserVM.Edit creationRequest)
        {
            try
            {
                // The password is the fixed prefix "!2aA" plus the first 8 characters of a new
                // GUID, 12 characters in all. The prefix supplies a symbol, a digit, an uppercase
                // and a lowercase letter. The password is not returned or sent anywhere.
                var request = new UserCreateRequest
                {
                    Email = creationRequest.Email,
                    FullName = creationRequest.FullName,
                    Password = $"!2aA{Guid.NewGuid().ToString()[..8]}",
                    Connection = "Username-Password-Authentication",
                    UserMetadata = new 
                    {
                        clientName = creationRequest.ClientName,
                        subClientName = creationRequest.SubClientName,
                        siteName = creationRequest.SiteName,
                    },
                    VerifyEmail = true
                };
                var createdUser = await _managementApiClient.Users.CreateAsync(request);

                // If the new user's first role already has the requested name, no role call is
                // made.
                var existingRole = (await _managementApiClient.Users.GetRolesAsync(createdUser.UserId)).FirstOrDefault();

                if (existingRole is null || existingRole.Name != creationRequest.Role)
                {
                    var roles = await _managementApiClient.Roles.GetAllAsync(new GetRolesRequest());
                    // Names must match exactly. If no role has that name, the array passed on is
                    // empty.
                    var roleToAssign = roles
                    .Where(x => x.Name == creationRequest.Role)
                    .Select(x => x.Id);

                    await _managementApiClient.Users.AssignRolesAsync(createdUser.UserId, new AssignRolesRequest
                    {
                        Roles = roleToAssign.ToArray()
                        
                    });

                }
                
                return Result.Success("User has been created");
            }
            catch (Exception ex)
            {

                // The raw exception message is passed back to the caller.
                return Result.Fail(ex.Message);
            }

        }
        /// <summary>
        /// Roles are changed only when the first current role differs from user.Role. The change
        /// removes every role in the role listing and then assigns the one named user.Role. If
        /// removal succeeds and assignment throws, the user keeps no role and the failure is
        /// returned.
        /// </summary>
        public async Task<IResult> UpdateUserAsync(UserVM.Edit user)
        {
            try
            {
                var existingRole = (await _managementApiClient.Users.GetRolesAsync(user.UserId)).FirstOrDefault();

                if (existingRole is null || existingRole.Name != user.Role)
                {
                    var roles = await _managementApiClient.Roles.GetAllAsync(new GetRolesRequest());
                    var roleToAssign = roles
                    .Where(x => x.Name == user.Role)
                    .Select(x => x.Id);

                    var allRoles = roles.Select(x => x.Id).ToList();

                    await _managementApiClient.Users.RemoveRolesAsync(user.UserId, new AssignRolesRequest
                    {
                        Roles = allRoles.ToArray()

                    });

                    await _managementApiClient.Users.AssignRolesAsync(user.UserId, new AssignRolesRequest
                    {
                        Roles = roleToAssign.ToArray()

                    });

                }

                // Email is not sent, so only the full name, blocked flag and the three metadata
                // keys are written. Roles are already changed at this point, so a failed profile
                // update leaves the new role in place.
                var request = new UserUpdateRequest
                {
                    FullName = user.FullName,
                    Blocked = user.Blocked,
                    UserMetadata = new
                    {
                        clientName = user.ClientName,
                        subClientName = user.SubClientName,
                        siteName = user.SiteName,
                    },
                };

                await _managementApiClient.Users.UpdateAsync(user.UserId, request);
                return Result.Success("User has been updated");
            }
            catch (Exception ex)
            {
                return Result.Fail(ex.Message);
            }
        }
        /// <summary>
        /// Finds the user with a user_id search query, taking the first of up to 50 matches with
        /// totals off. If nothing matches, user is null and is still returned as Success.
        /// </summary>
        public async Task<IResult<UserVM.Edit>> GetUserByIdAsync(string UserId)
        {
            try
            {
                var users = await _managementApiClient.Users.GetAllAsync(new GetUsersRequest { Query = $"user_id:{UserId}" }, new PaginationInfo(0, 50, false));
                var roles = await _managementApiClient.Users.GetRolesAsync(UserId);

                // Only the first role's name is kept. A user with no roles reads as "Regular",
                // which UpdateUserAsync then compares against the actual roles.
                var user = users.Select(x => new UserVM.Edit
                {
                    Email = x.Email,
                    FullName = x.FullName,
                    UserId = x.UserId,
                    Blocked = x.Blocked ?? false,
                    Role = roles is null || roles.Count == 0 ? "Regular" : roles.FirstOrDefault()!.Name,
                    ClientName = x.UserMetadata?.clientName,
                    SiteName = x.UserMetadata?.siteName,
                    SubClientName = x.UserMetadata?.subClientName,

                }).FirstOrDefault();

                return Result<UserVM.Edit>.Success(user);
            }
            catch (Exception)
            {
                return Result<UserVM.Edit>.Fail();
            }

        }
        /// <summary>
        /// Creates a password change ticket using the Auth0:ConnectionId and Auth0:ClientId
        /// settings, with the email marked as verified, and mails its URL as the invite.
        /// </summary>
        public async Task<IResult<string>> SendUserInviteEmailAsync(string email)
		{
			try
			{
				var ticket = await _managementApiClient.Tickets.CreatePasswordChangeTicketAsync(new PasswordChangeTicketRequest
				{
					Email = email,
					ConnectionId = _configuration["Auth0:ConnectionId"],
					MarkEmailAsVerified = true,
					ClientId = _configuration["Auth0:ClientId"]
				});

                // The return value of the email call isn't used, so success below means the ticket
                // was created and this call did not throw.
                _email.SendUserInviteEmail(email, "ParcelPrep", ticket.Value);

                // The ticket URL is also returned to the caller.
                return Result<string>.Success(ticket.Value);
			}
			catch (Exception ex)
			{
				return Result<string>.Fail(ex.Message);
			}
		}

    }
}
