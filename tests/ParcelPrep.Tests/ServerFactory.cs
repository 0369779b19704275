using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Mvc.Testing;
using Microsoft.Extensions.DependencyInjection;

namespace ParcelPrep.Tests
{
    /// <summary>
    /// The server as it starts in Development, on a Sqlite file of its own.
    /// </summary>
    public class ServerFactory : WebApplicationFactory<ParcelPrep.Web.Server.Program>
    {
        private readonly string folder = Directory.CreateTempSubdirectory("parcelprep-tests").FullName;

        protected override void ConfigureWebHost(IWebHostBuilder builder)
        {
            builder.UseEnvironment("Development");
            builder.UseSetting("ConnectionStrings:ReportsDbContext", $"Data Source={Path.Combine(this.folder, "reports.db")}");
        }

        public T Get<T>(IServiceScope scope) => scope.ServiceProvider.GetRequiredService<T>();
    }
}
