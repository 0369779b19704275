using ParcelPrep.Web.Shared.Models;
using DaldeZoCore.Common.Models;

namespace ParcelPrep.Web.Domain.Interfaces
{
    /// <summary>
    /// The outgoing mail servers of a client.
    /// </summary>
    public interface IEmailConfigurationProcessor
    {
        Task<IResult<List<EmailServerConfigurationVM>>> GetEmailServerConfigurations(string clientName);
        Task<IResult> DeleteAsync(int id);
        Task<IResult> SaveAsync(EmailServerConfigurationVM config);
    }
}
