/*
 * Passes web job lookups for a site to the repository and queues EVS manifest generation as a text
 * message. The queue name is read from the EvsFileJobQueue setting on each call.
 */
using Microsoft.Extensions.Configuration;
using ParcelPrep.Reports.Data.Interfaces;
using ParcelPrep.Web.Domain.Interfaces;
using ParcelPrep.Web.Shared.Models;
using DaldeZoCore.AzureExtensions.Interfaces;

namespace ParcelPrep.Web.Domain.Processor
{
    public class WebJobProcessor : IWebJobProcessor
    {
        private readonly IWebJobRepository webJobRepository;
        private readonly IConfiguration configuration;
        private readonly IQueueHelper queueHelper;

        public WebJobProcessor(IWebJobRepository webJobRepository, IConfiguration configuration, IQueueHelper queueHelper)
        {
            this.webJobRepository = webJobRepository;
            this.configuration = configuration;
            this.queueHelper = queueHelper;
        }

        public async Task<DateTime?> GetLastCreateDateForCompletedEvsManifest(string siteName)
        {
            return await webJobRepository.GetLastCreateDateForCompletedEvsManifest(siteName);
        }


        /// <summary>
        /// Only whether a job exists counts: any non-null job for that site and job type returns
        /// true.
        /// </summary>
        public async Task<bool> WebJobExistsForSite(string siteName, string jobType)
        {
            var webJob = await webJobRepository.GetWebJob(siteName, jobType);

            return webJob != null;
        }

        public async Task QueueManifestGeneration(EvsMessageRequest request)
        {
            // Joins the site, user name and target date with underscores. For example, site "S1"
            // and user "u" give "S1_u_" followed by the date's default string form.
            string messageContents = $"{request.SiteName}_{request.UserName}_{request.TargetDate}";
            await queueHelper.AddQueueMessage(configuration.GetSection("EvsFileJobQueue").Value, messageContents);
        }
    }
}
