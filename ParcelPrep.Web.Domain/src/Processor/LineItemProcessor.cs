/*
 * Looks up the most recent processed line item across a set of sub clients for one carrier, and
 * returns its id and processed date.
 */
using Microsoft.Extensions.Logging;
using ParcelPrep.Reports.Data.Interfaces;
using ParcelPrep.Web.Domain.Interfaces;
using ParcelPrep.Web.Domain.Models;

namespace ParcelPrep.Web.Domain.Processor
{
    public class LineItemProcessor : ILineItemProcessor
    {
        private readonly ILineItemRepository lineItemRepository;
        private readonly ILogger<LineItemProcessor> logger;

        public LineItemProcessor(ILineItemRepository lineItemRepository, ILogger<LineItemProcessor> logger)
        {
            this.lineItemRepository = lineItemRepository;
            this.logger = logger;
        }

        /// <summary>
        /// There is no try/catch here, so a repository exception or a null line item reaches the
        /// caller as an exception rather than as a failed result.
        /// </summary>
        public async Task<GetLineItemResponse> GetMostRecentLineItemForRecurlyAccount(GetLatestProcessedDateForRecurlyAccountRequest request)
        {
            var lineItem = await this.lineItemRepository.GetMostRecentPostageByProcessedDateUtc(request.SubClientIds, request.Carrier);

            return new GetLineItemResponse()
            {
                LineItemId = lineItem.Id,
                ProcessedDateUtc =  lineItem.ProcessedDateUtc
            };
        }
    }
}
