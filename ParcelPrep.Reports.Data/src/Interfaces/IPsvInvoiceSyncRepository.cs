/*
 * Adds a save of a PsvInvoiceSync list that returns a bool, and two reads for one sub client id,
 * the second also taking a DateTime filter date.
 */
using Microsoft.EntityFrameworkCore;
using ParcelPrep.Reports.Data.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace ParcelPrep.Reports.Data.Interfaces
{
    public interface IPsvInvoiceSyncRepository : IBaseRepository<PsvInvoiceSync>
    {
        Task<bool> SavePsvInvoiceSyncs(List<PsvInvoiceSync> psvInvoiceSyncs);
        Task<List<PsvInvoiceSync>> GetAllPsvInvoiceSyncsForSubClient(int subClientId);
        Task<List<PsvInvoiceSync>> GetAllPsvInvoiceSyncsForSubClientByFilterDate(int subClientId, DateTime filterDateTime);
    }
}
