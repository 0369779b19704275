/*
 * Declares running a named stored procedure with SqlParameter values, returning the rows typed as
 * class T.
 */
using Microsoft.Data.SqlClient;

namespace ParcelPrep.Reports.Data.Interfaces.Procedures
{
    public interface IProcedureRepository<T> where T : class
    {
        Task<IEnumerable<T>> ExecuteStoredProcedureAsync(string sprocName, SqlParameter[] parameters);
    }
}
