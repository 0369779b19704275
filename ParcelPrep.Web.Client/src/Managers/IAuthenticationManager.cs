using System.Security.Claims;

namespace ParcelPrep.Web.Client.Managers
{
    public interface IAuthenticationManager
    {
        /// <summary>
        /// This returns the current user
        /// </summary>
        Task<ClaimsPrincipal> CurrentUser();
    }
}
