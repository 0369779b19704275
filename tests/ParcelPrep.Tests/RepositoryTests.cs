/*
 * Exercises the report repositories against the test server's own Sqlite database, resolving them
 * from a fresh scope. One test inserts clients and reads them back by name and as a list. The
 * other saves an invoice with jobs, then saves it again with changed jobs to show how a resave
 * merges them. Both tests share one fixture, and so one database, for this class.
 */
using Microsoft.Extensions.DependencyInjection;
using ParcelPrep.Reports.Data.Interfaces;
using ParcelPrep.Reports.Data.Models;

namespace ParcelPrep.Tests
{
    public class RepositoryTests : IClassFixture<ServerFactory>
    {
        private readonly ServerFactory factory;

        public RepositoryTests(ServerFactory factory)
        {
            this.factory = factory;
        }

        [Fact]
        public async Task InsertedClientIsReadBackWhenPublished()
        {
            using var scope = this.factory.Services.CreateScope();
            var clients = this.factory.Get<IClientRepository>(scope);

            var inserted = await clients.InsertAsync(new Client { Name = "Acme", IsPublished = true });
            // An unpublished client is inserted so that the list check below can show GetAll
            // leaves it out.
            await clients.InsertAsync(new Client { Name = "Draft", IsPublished = false });

            Assert.True(inserted.Id > 0);
            Assert.Equal(inserted.Id, (await clients.GetCurrentClient("Acme")).Id);
            // Because both tests share one database, this exact list holds only while every other
            // client inserted in this class is unpublished.
            Assert.Equal(new[] { "Acme" }, (await clients.GetAll()).Select(c => c.Name));
        }

        [Fact]
        public async Task ResyncedInvoiceKeepsOnlyItsCurrentJobsWithTheirNewFields()
        {
            using var scope = this.factory.Services.CreateScope();
            // The client, site and subclient chain is built first so the invoice has a real
            // subclient id to point at.
            var client = await this.factory.Get<IClientRepository>(scope).InsertAsync(new Client { Name = "SyncCo" });
            var site = await this.factory.Get<ISiteRepository>(scope).InsertAsync(new Site { FkClientId = client.Id, Name = "SyncSite" });
            var subClient = await this.factory.Get<ISubClientRepository>(scope).InsertAsync(new SubClient { FkSiteId = site.Id, Name = "SyncSub" });
            var invoices = this.factory.Get<IPsvInvoiceSyncRepository>(scope);
            await invoices.SavePsvInvoiceSyncs(new List<PsvInvoiceSync> { new PsvInvoiceSync { FkSubClientId = subClient.Id, InvoiceId = 7001, FkPsvJobSyncs = { new PsvJobSync { JobId = 1, JobType = "Print" }, new PsvJobSync { JobId = 2, JobType = "Bind" } } } });
            var stored = (await invoices.GetAllPsvInvoiceSyncsForSubClient(subClient.Id)).Single();

            var kept = stored.FkPsvJobSyncs.Single(j => j.JobId == 1);
            // Reusing stored.Id and kept.Id makes this an update: job 1 keeps its row with a new
            // type, job 2 is left out, and job 3 has no Id so it is new.
            await invoices.SavePsvInvoiceSyncs(new List<PsvInvoiceSync> { new PsvInvoiceSync { Id = stored.Id, FkSubClientId = subClient.Id, InvoiceId = 7001, FkPsvJobSyncs = { new PsvJobSync { Id = kept.Id, JobId = 1, JobType = "Fold" }, new PsvJobSync { JobId = 3, JobType = "Ship" } } } });

            var jobs = (await invoices.GetAllPsvInvoiceSyncsForSubClient(subClient.Id)).Single().FkPsvJobSyncs.OrderBy(j => j.JobId);
            // The expected pairs show the resave removed job 2, changed job 1 from "Print" to
            // "Fold", and added job 3.
            Assert.Equal(new[] { (1, "Fold"), (3, "Ship") }, jobs.Select(j => (j.JobId, j.JobType)));
        }
    }
}
