/*
 * Checks that the server's dependency container can resolve every processor interface declared
 * next to IBinProcessor, so an interface left unregistered fails here.
 */
using Microsoft.Extensions.DependencyInjection;
using ParcelPrep.Web.Domain.Interfaces;

namespace ParcelPrep.Tests
{
    public class RegistrationTests : IClassFixture<ServerFactory>
    {
        private readonly ServerFactory factory;

        public RegistrationTests(ServerFactory factory)
        {
            this.factory = factory;
        }

        [Fact]
        public void EveryProcessorResolvesFromTheServersContainer()
        {
            using var scope = this.factory.Services.CreateScope();
            // Only interfaces in the exact namespace of IBinProcessor whose names end in
            // "Processor" are checked; processors declared elsewhere are not seen.
            var processors = typeof(IBinProcessor).Assembly.GetTypes()
                .Where(t => t.IsInterface && t.Namespace == typeof(IBinProcessor).Namespace && t.Name.EndsWith("Processor"));

            var missing = processors.Where(p => scope.ServiceProvider.GetService(p) == null).Select(p => p.Name);

            Assert.Empty(missing);
        }
    }
}
