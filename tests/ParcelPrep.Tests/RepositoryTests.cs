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
            await clients.InsertAsync(new Client { Name = "Draft", IsPublished = false });

            Assert.True(inserted.Id > 0);
            Assert.Equal(inserted.Id, (await clients.GetCurrentClient("Acme")).Id);
            Assert.Equal(new[] { "Acme" }, (await clients.GetAll()).Select(c => c.Name));
        }
    }
}
