using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using ParcelPrep.Web.Domain.Interfaces;
using ParcelPrep.Web.Domain.Models;

namespace ParcelPrep.Web.Server.Controllers
{
    [Authorize]
    [ApiController]
    [Route("user/[action]")]
    public class UserController : ControllerBase
    {
        private readonly IUserProcessor userProcessor;

        public UserController(IUserProcessor userProcessor)
        {
            this.userProcessor = userProcessor;
        }

        /// <summary>
        /// Whether the signed-in user holds the permission, from the token's permissions claims.
        /// </summary>
        [HttpGet]
        public bool DoesUserHaveClaim(string value)
        {
            return this.User.Claims.Any(c => c.Type == "permissions" && c.Value == value);
        }

        [HttpPost]
        public async Task<IActionResult> CreateUser(UserVM.Edit user)
        {
            return this.Ok((object)await this.userProcessor.CreateUserAsync(user));
        }

        [HttpGet]
        public async Task<IActionResult> GetUserById(string userId)
        {
            return this.Ok((object)await this.userProcessor.GetUserByIdAsync(userId));
        }

        [HttpPut]
        public async Task<IActionResult> UpdateUser(UserVM.Edit user)
        {
            return this.Ok((object)await this.userProcessor.UpdateUserAsync(user));
        }

        /// <summary>
        /// The body is the user id as a bare JSON string.
        /// </summary>
        [HttpPut]
        public async Task<IActionResult> BlockOrUnblockUser([FromBody] string userId)
        {
            return this.Ok((object)await this.userProcessor.BlockOrUnblockUser(userId));
        }

        /// <summary>
        /// The page counts from 1, as the users page sends it.
        /// </summary>
        [HttpGet("{page}")]
        public async Task<IActionResult> GetUsers(int page)
        {
            return this.Ok(await this.userProcessor.GetUsersAsync(page));
        }

        /// <summary>
        /// The body is the e-mail address as a bare JSON string.
        /// </summary>
        [HttpPost]
        public async Task<IActionResult> SendUserInviteEmail([FromBody] string email)
        {
            return this.Ok((object)await this.userProcessor.SendUserInviteEmailAsync(email));
        }
    }
}
