/*
 * Declares one operation that evaluates and sets an order's status, given its id.
 */
using System.Threading.Tasks;
using DaldeZoCore.Common.Models;
using ParcelPrep.Web.Domain;

namespace ParcelPrep.Web.Domain.Interfaces
{
    public interface IOrderStatusProcessor
    {
        Task<IResult<bool>> EvaluateAndSetOrderStatus(int orderId);
    }
}
