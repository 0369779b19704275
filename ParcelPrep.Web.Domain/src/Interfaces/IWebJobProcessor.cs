using ParcelPrep.Web.Shared.Models;

namespace ParcelPrep.Web.Domain.Interfaces
{
    /// <summary>
    /// Background jobs of a site, such as manifest generation.
    /// </summary>
    public interface IWebJobProcessor
    {
        Task<DateTime?> GetLastCreateDateForCompletedEvsManifest(string siteName);
        Task<bool> WebJobExistsForSite(string siteName, string jobType);
        Task QueueManifestGeneration(EvsMessageRequest request);
    }
}
