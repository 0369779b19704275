using Microsoft.AspNetCore.Authentication.JwtBearer;
using ParcelPrep.Reports.Data;
using ParcelPrep.Reports.Data.Interfaces;
using ParcelPrep.Reports.Data.Repositories;

namespace ParcelPrep.Web.Server
{
    public partial class Program
    {
        public static void Main(string[] args)
        {
            var builder = WebApplication.CreateBuilder(args);
            var services = builder.Services;

            services.AddSingleton<IReportsDbContextFactory, ReportsDbContextFactory>();
            services.AddScoped(typeof(IBulkRepository<>), typeof(BulkRepository<>));
            AddImplementations(services, typeof(ReportsDbContext).Assembly, "Repository");

            services.AddAuthentication(JwtBearerDefaults.AuthenticationScheme).AddJwtBearer(options =>
            {
                options.Authority = builder.Configuration["Auth0:Authority"];
                options.Audience = builder.Configuration["Auth0:Audience"];
                options.RequireHttpsMetadata = !builder.Environment.IsDevelopment();
                options.TokenValidationParameters.NameClaimType = "name";
            });
            services.AddAuthorization();
            services.AddControllers();

            var app = builder.Build();

            if (string.Equals(app.Configuration["DatabaseProvider"], "Sqlite", StringComparison.OrdinalIgnoreCase))
            {
                using var context = app.Services.GetRequiredService<IReportsDbContextFactory>().CreateDbContext();
                context.Database.EnsureCreated();
            }

            app.UseBlazorFrameworkFiles();
            app.UseStaticFiles();
            app.UseAuthentication();
            app.UseAuthorization();
            app.MapControllers();
            app.MapFallbackToFile("index.html");
            app.Run();
        }

        /// <summary>
        /// Registers, scoped, each class of the assembly whose name ends with the suffix under the
        /// interfaces of the same kind that it implements.
        /// </summary>
        private static void AddImplementations(IServiceCollection services, System.Reflection.Assembly assembly, string suffix)
        {
            foreach (var type in assembly.GetTypes().Where(t => t.IsClass && !t.IsAbstract && !t.IsGenericTypeDefinition && t.Name.EndsWith(suffix)))
            {
                foreach (var contract in type.GetInterfaces().Where(i => !i.IsGenericType && i.Name.EndsWith(suffix)))
                {
                    services.AddScoped(contract, type);
                }
            }
        }
    }
}
