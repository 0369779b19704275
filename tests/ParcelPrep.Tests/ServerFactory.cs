/*
 * Starts the web server under test in memory and a second app on a real loopback port as its
 * sign-in authority, keeping both apps' data in one temporary folder per factory. The constructor
 * brings the authority up first, because ConfigureWebHost points the server's authority and
 * package API settings at its URL. SignInAsync runs a form sign-in and code exchange against that
 * authority, then returns an in-memory client that sends the issued bearer token.
 */
using System.Net.Http.Headers;
using System.Net.Http.Json;
using System.Text.Json;
using System.Net;
using System.Net.Sockets;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Mvc.Testing;
using Microsoft.AspNetCore.TestHost;
using Microsoft.Extensions.DependencyInjection;

namespace ParcelPrep.Tests
{
    /// <summary>
    /// The server as it starts in Development, on a Sqlite file of its own, with the sign-in
    /// stand-in running in process as its token authority.
    /// </summary>
    public class ServerFactory : WebApplicationFactory<ParcelPrep.Web.Server.Program>
    {
        /// <summary>
        /// Each factory instance gets its own new temporary folder, so test classes never share a
        /// database file.
        /// </summary>
        private readonly string folder = Directory.CreateTempSubdirectory("parcelprep-tests").FullName;
        private readonly WebApplicationFactory<Program> standIn;
        private readonly string standInUrl;

        public ServerFactory()
        {
            // Binding to port 0 lets the OS choose a free port; the listener is stopped at once so
            // the authority app can bind that port itself.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            this.standInUrl = $"http://127.0.0.1:{port}";
            // Issuer is the URL with a trailing slash, matching the Auth0:Authority value given to
            // the server so issued tokens validate.
            this.standIn = new WebApplicationFactory<Program>().WithWebHostBuilder(b => b
                .UseSetting("Urls", this.standInUrl)
                .UseSetting("Issuer", this.standInUrl + "/")
                .UseSetting("DataFolder", Path.Combine(this.folder, "stand-in")));
            // Kestrel makes the authority listen on a real socket, since the server under test
            // reaches it over HTTP rather than in memory.
            this.standIn.UseKestrel();
            this.standIn.StartServer();
        }

        protected override void ConfigureWebHost(IWebHostBuilder builder)
        {
            builder.UseEnvironment("Development");
            builder.UseSetting("ConnectionStrings:ReportsDbContext", $"Data Source={Path.Combine(this.folder, "reports.db")}");
            builder.UseSetting("DataFolder", this.folder);
            builder.UseSetting("Auth0:Authority", this.standInUrl + "/");
            // Package creation requests from the server go to the same local authority app.
            builder.UseSetting("CreatePackageApiURL", this.standInUrl);
            // The stand-ins for the maker's background jobs don't run here: the tests see what the program itself does.
            builder.ConfigureTestServices(services => services.Where(d => d.ImplementationType?.Namespace == "BackgroundJobs").ToList().ForEach(d => services.Remove(d)));
        }

        public T Get<T>(IServiceScope scope) => scope.ServiceProvider.GetRequiredService<T>();

        /// <summary>
        /// Signs in through the stand-in's form and returns a client of the server that sends the
        /// access token it issued.
        /// </summary>
        public async Task<HttpClient> SignInAsync(string role, string client = "ALL", string site = "ALL", string subClient = "ALL")
        {
            // Redirects are not followed so the 302 response's Location header, which carries the
            // code, can be read.
            using var signIn = new HttpClient(new HttpClientHandler { AllowAutoRedirect = false }) { BaseAddress = new Uri(this.standInUrl) };
            // The same redirect URI is sent in both the authorize and token requests.
            const string redirect = "http://127.0.0.1:5080/authentication/login-callback";
            var form = await signIn.PostAsync("/authorize", new FormUrlEncodedContent(new Dictionary<string, string>
            {
                ["client_id"] = "parcelprep-web", ["redirect_uri"] = redirect, ["state"] = "s", ["scope"] = "openid profile",
                ["audience"] = "parcelprep-api", ["email"] = "user@example.com", ["name"] = "Test User", ["role"] = role,
                ["client"] = client, ["site"] = site, ["subclient"] = subClient,
            }));
            var code = System.Web.HttpUtility.ParseQueryString(form.Headers.Location.Query)["code"];
            var token = await signIn.PostAsync("/oauth/token", new FormUrlEncodedContent(new Dictionary<string, string>
            {
                ["grant_type"] = "authorization_code", ["client_id"] = "parcelprep-web", ["redirect_uri"] = redirect, ["code"] = code,
            }));
            var accessToken = (await token.Content.ReadFromJsonAsync<JsonElement>()).GetProperty("access_token").GetString();
            // CreateClient starts the server under test on first use, after all settings above are
            // applied.
            var api = this.CreateClient();
            api.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", accessToken);
            return api;
        }

        protected override void Dispose(bool disposing)
        {
            // The authority app is disposed before the base server shuts down.
            this.standIn.Dispose();
            base.Dispose(disposing);
        }
    }
}
