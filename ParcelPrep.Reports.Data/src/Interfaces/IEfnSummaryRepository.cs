/*
 * EfnSummary entities use only the base repository contract, with nothing added.
 */
using ParcelPrep.Reports.Data.Models;

namespace ParcelPrep.Reports.Data.Interfaces
{
    public interface IEfnSummaryRepository : IBaseRepository<EfnSummary>
    {
    }
}
