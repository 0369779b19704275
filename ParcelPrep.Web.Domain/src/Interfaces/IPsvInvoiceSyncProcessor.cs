/*
 * Declares two invoice sync lookups by sub client name, the second also filtered by a DateTime.
 * Both return plain lists without IResult.
 */
using ParcelPrep.Web.Domain.Models.OrderIntegrations;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace ParcelPrep.Web.Domain.Interfaces
{
    public interface IPsvInvoiceSyncProcessor
    {
        Task<List<PsvInvoiceSyncVM>> GetInvoicesForSubClient(string subClientName);
        Task<List<PsvInvoiceSyncVM>> GetInvoicesForSubClientByFilterDate(string subClientName, DateTime filterDateTime);
    }
}
