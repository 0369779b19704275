using ParcelPrep.Reports.Data;
using ParcelPrep.Web.Domain.Models.Markup;
using System.Linq;
using System.Threading.Tasks;
using DaldeZoCore.Common.Models;

namespace ParcelPrep.Web.Domain.Interfaces
{
    /// <summary>
    /// Contract for managing price markups within one active group.
    /// </summary>
    public interface IMarkupProcessor
    {
        /// <summary>
        /// inserts a new markup and returns the int value of the new Id
        /// </summary>
        /// <param name="markupVM"></param>
        /// <returns></returns>
        Task<IResult<int>> Insert(MarkupVM markupVM);

        /// <summary>
        /// update the markup
        /// </summary>
        /// <param name="markupVM"></param>
        /// <returns></returns>
        Task<IResult> Update(MarkupVM markupVM);

        /// <summary>
        /// delete the markup
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        Task<IResult> Delete(int id);

        /// <summary>
        /// returns list of markups for the current subclient
        /// </summary>
        /// <param name="context"></param>
        /// <param name="activeGroupId"></param>
        /// <returns></returns>
        Task<IQueryable<MarkupVM>> GetMarkups(ReportsDbContext context, int activeGroupId);

        /// <summary>
        /// returns the next price to use based on the package weight and current price range
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        Task<IResult<decimal>> NextBetweenPrice(NextBetweenPriceRequest request);
        /// <summary>
        /// gets the validation info to return to client
        /// </summary>
        /// <param name="markupVM"></param>
        /// <returns></returns>
        Task<IResult<ValidateMarkupResponse>> ValidateMarkup(MarkupVM markupVM);
    }
}
