// Stand-in for the maker's common library: sending e-mail. Interface only.
namespace DaldeZoCore.Communications.Interfaces
{
    public interface IEmailService
    {
        /// <summary>
        /// Invites a user to set a password at ticketUrl.
        /// </summary>
        Task SendUserInviteEmail(string email, string applicationName, string ticketUrl);
    }
}
