using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;

namespace ParcelPrep.Web.Server.Controllers
{
    [Authorize]
    [ApiController]
    [Route("user/[action]")]
    public class UserController : ControllerBase
    {
        /// <summary>
        /// Whether the signed-in user holds the permission, from the token's permissions claims.
        /// </summary>
        [HttpGet]
        public bool DoesUserHaveClaim(string value)
        {
            return this.User.Claims.Any(c => c.Type == "permissions" && c.Value == value);
        }
    }
}
