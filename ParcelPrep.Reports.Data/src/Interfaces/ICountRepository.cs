/*
 * Extends the stored-procedure contract for CountOutput rows with two deletes that return int
 * counts. One takes a site, a create date and a chunk size; the other takes an import group id.
 */
using Microsoft.Data.SqlClient;
using ParcelPrep.Reports.Data.Models;
using ParcelPrep.Reports.Data.Repositories.Procedures;
using System;
using System.Data;
using System.Linq;
using System.Threading.Tasks;

namespace ParcelPrep.Reports.Data.Interfaces
{
    public interface ICountRepository : Procedures.IProcedureRepository<CountOutput>
    {
        Task<int> DeleteOlderPackages(string siteName, DateTime createDateUtc, int chunkSize);
        Task<int> DeletePackageImportGroup(int id);
    }
}
