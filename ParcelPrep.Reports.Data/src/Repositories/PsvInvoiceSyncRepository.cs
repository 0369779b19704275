/*
 * Saves and reads invoice sync rows together with their child job sync rows, using a fresh
 * ReportsDbContext for each call. On save, each incoming invoice with a nonzero Id is loaded with
 * its stored jobs and its scalar fields are overwritten. Its job collection is then matched
 * against the incoming one: matching jobs are updated, new ones are added and missing ones are
 * removed. Invoices with Id 0 are added together with whatever jobs they carry. One
 * SaveChangesAsync commits the whole batch, and any exception is logged and returned as false.
 * Reads always include the jobs and filter by sub-client, and one of them also filters by creation
 * time.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Logging;
using ParcelPrep.Reports.Data.Interfaces;
using ParcelPrep.Reports.Data.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace ParcelPrep.Reports.Data.Repositories
{
    public class PsvInvoiceSyncRepository : BaseRepository<PsvInvoiceSync>, IPsvInvoiceSyncRepository
    {
        private readonly ILogger<PsvInvoiceSyncRepository> logger;

        public PsvInvoiceSyncRepository(IReportsDbContextFactory factory, ILogger<PsvInvoiceSyncRepository> logger) : base(factory, logger)
        {
            this.logger = logger;
        }

        public async Task<bool> SavePsvInvoiceSyncs(List<PsvInvoiceSync> psvInvoiceSyncs)
        {

            try
            {

                using (ReportsDbContext context = factory.CreateDbContext())
                {
                    foreach (var psvInvoiceSync in psvInvoiceSyncs)
                    {
                        // Id 0 means the invoice has never been stored, so it takes the Add branch
                        // below together with any jobs it carries.
                        if (psvInvoiceSync.Id != 0)
                        {
                            // The row is loaded with its jobs, so its FkPsvJobSyncs holds the
                            // stored set.
                            var dbPsvInvoiceSync = context.PsvInvoiceSyncs.Include(x => x.FkPsvJobSyncs).Where(x => x.Id == psvInvoiceSync.Id).FirstOrDefault();

                            // Only the invoice's own fields are copied here; the job collection is
                            // matched separately in the steps below.
                            CopyToPsvInvoiceSync(dbPsvInvoiceSync, psvInvoiceSync);

                            foreach (var psvJobSync in psvInvoiceSync.FkPsvJobSyncs)
                            {
                                // A job with Id 0 is new, so it is added to the stored invoice's
                                // collection and is saved under that invoice.
                                if (psvJobSync.Id != 0)
                                {
                                    // This lookup searches the stored collection, so the copy
                                    // writes the incoming fields onto the stored job.
                                    var dbPsvJobSync = dbPsvInvoiceSync.FkPsvJobSyncs.Where(x => x.Id == psvJobSync.Id).FirstOrDefault();
                                    // A nonzero Id that is not among the stored jobs gives null
                                    // here, and the copy then throws, which the catch turns into
                                    // false.
                                    CopyToPsvJobSync(dbPsvJobSync, psvJobSync);
                                }
                                else
                                {
                                    dbPsvInvoiceSync.FkPsvJobSyncs.Add(psvJobSync);
                                }
                            }

                            // Example: the stored jobs are 5 and 7, and the incoming jobs are 5
                            // and a new one with Id 0. Job 5 is updated, the new one is added, and
                            // currentJobIds becomes [5, 0]. Only job 7 is then selected for
                            // removal; the new job stays because its Id 0 is in the list.
                            var currentJobIds = psvInvoiceSync.FkPsvJobSyncs.Select(y => y.Id).ToList();
                            // ToList takes a snapshot, because removing items from FkPsvJobSyncs
                            // while enumerating that same collection would throw.
                            var jobsToRemove = dbPsvInvoiceSync.FkPsvJobSyncs.Where(x => !currentJobIds.Contains(x.Id)).ToList();
                            foreach (var jobToRemove in jobsToRemove)
                            {
                                dbPsvInvoiceSync.FkPsvJobSyncs.Remove(jobToRemove);
                            }

                            context.PsvInvoiceSyncs.Update(dbPsvInvoiceSync);
                        }
                        else
                        {
                            context.PsvInvoiceSyncs.Add(psvInvoiceSync);
                        }
                    }

                    // All the invoices in the batch, with their job updates, additions and
                    // removals, are written in this single call.
                    await context.SaveChangesAsync();

                    return true;
                }
            }
            catch (Exception ex)
            {
                // Errors from lookups, copies or the save all end up here, and nothing is
                // rethrown.
                logger.LogError(ex, $"{nameof(SavePsvInvoiceSyncs)} failed: Message: {ex.Message} | Inner Exception: {ex.InnerException}");
                return false;
            }

        }

        public async Task<List<PsvInvoiceSync>> GetAllPsvInvoiceSyncsForSubClient(int subClientId)
        {
            using (ReportsDbContext context = factory.CreateDbContext())
            {
                return await context.PsvInvoiceSyncs.Include(x => x.FkPsvJobSyncs).Where(x => x.FkSubClientId == subClientId).ToListAsync();
            }
        }

        public async Task<List<PsvInvoiceSync>> GetAllPsvInvoiceSyncsForSubClientByFilterDate(int subClientId, DateTime filterDateTime)
        {
            using (ReportsDbContext context = factory.CreateDbContext())
            {
                // Created >= filterDateTime also keeps rows created exactly at the filter time.
                return await context.PsvInvoiceSyncs.Include(x => x.FkPsvJobSyncs).Where(x => x.FkSubClientId == subClientId && x.Created >= filterDateTime).ToListAsync();
            }
        }

        /// <summary>
        /// Copies every invoice field except Id and the FkPsvJobSyncs collection, which the caller
        /// handles on its own.
        /// </summary>
        private void CopyToPsvInvoiceSync(PsvInvoiceSync destination, PsvInvoiceSync source)
        {
            destination.InvoiceId = source.InvoiceId;
            destination.InvoiceNumber = source.InvoiceNumber;
            destination.Created = source.Created;
            destination.Modified = source.Modified;
            destination.Title = source.Title;
            destination.IsDeleted = source.IsDeleted;
            destination.Voided = source.Voided;
            destination.AccountName = source.AccountName;
            destination.ShippingMethodName = source.ShippingMethodName;
            destination.Completed = source.Completed;
            destination.BillToName = source.BillToName;
            destination.BillToCompany = source.BillToCompany;
            destination.BillToStreet1 = source.BillToStreet1;
            destination.BillToStreet2 = source.BillToStreet2;
            destination.BillToStreet3 = source.BillToStreet3;
            destination.BillToCity = source.BillToCity;
            destination.BillToState = source.BillToState;
            destination.BillToZip = source.BillToZip;
            destination.BillToEmail = source.BillToEmail;
            destination.BillToPhone = source.BillToPhone;
            destination.ShipToName = source.ShipToName;
            destination.ShipToCompany = source.ShipToCompany;
            destination.ShipToStreet1 = source.ShipToStreet1;
            destination.ShipToStreet2 = source.ShipToStreet2;
            destination.ShipToStreet3 = source.ShipToStreet3;
            destination.ShipToCity = source.ShipToCity;
            destination.ShipToState = source.ShipToState;
            destination.ShipToZip = source.ShipToZip;
            destination.ShipToEmail = source.ShipToEmail;
            destination.ShipToPhone = source.ShipToPhone;
            destination.ShipPrice = source.ShipPrice;
            destination.SpecialInstructions = source.SpecialInstructions;
            destination.CustomerPO = source.CustomerPO;
            destination.ResaleId = source.ResaleId;
            destination.FkSubClientId = source.FkSubClientId;
        }

        /// <summary>
        /// Copies only these five job fields; the job's Id and every other field keep their stored
        /// values.
        /// </summary>
        private void CopyToPsvJobSync(PsvJobSync destination, PsvJobSync source)
        {
            destination.JobId = source.JobId;
            destination.JobType = source.JobType;
            destination.JobIndex = source.JobIndex;
            destination.QuantityOrdered = source.QuantityOrdered;
            destination.ProductionLocationName = source.ProductionLocationName;
        }
    }
}
