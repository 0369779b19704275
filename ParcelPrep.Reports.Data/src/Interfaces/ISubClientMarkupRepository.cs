/*
 * Adds a single SubClientMarkup read by carrier and sub client name.
 */
using Microsoft.EntityFrameworkCore;
using ParcelPrep.Reports.Data.Models;

namespace ParcelPrep.Reports.Data.Interfaces
{
    public interface ISubClientMarkupRepository : IBaseRepository<SubClientMarkup>
    {
        Task<SubClientMarkup> GetMarkupByCarrier(string carrier, string subClientName);
    }
}
