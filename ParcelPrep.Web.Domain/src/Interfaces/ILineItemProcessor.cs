/*
 * Declares one lookup that returns the most recent line item for a request, with no IResult
 * wrapper.
 */
using ParcelPrep.Web.Domain.Models;
using System.Threading.Tasks;

namespace ParcelPrep.Web.Domain.Interfaces
{
    public interface ILineItemProcessor
    {
        Task<GetLineItemResponse> GetMostRecentLineItemForRecurlyAccount(GetLatestProcessedDateForRecurlyAccountRequest request);
    }
}
