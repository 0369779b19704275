/*
 * Adds Efn reads: a list for a set of electronic file numbers, and the associated site for one
 * number, given either as a name string or as a Site entity.
 */
using Microsoft.EntityFrameworkCore;
using ParcelPrep.Reports.Data.Models;

namespace ParcelPrep.Reports.Data.Interfaces
{
    public interface IEfnRepository : IBaseRepository<Efn>
    {
        Task<List<Efn>> GetEfns(List<string> electronicFileNumbers);
        Task<string> GetSiteNameAssociatedToEfn(string electronicFileNumber);
        Task<Site> GetSiteAssociatedToEfn(string electronicFileNumber);
    }
}
