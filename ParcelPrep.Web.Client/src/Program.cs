/*
 * Starts the WebAssembly client: it mounts the root components, sets up OpenID Connect sign-in and
 * registers the services the pages inject. Every HttpClient taken from the container sends its
 * requests through the authorization handler, so the API clients registered below call the host
 * with the signed-in user's token. All registrations must be made before Build, which freezes the
 * container.
 */
using System.Security.Claims;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.AspNetCore.Components.WebAssembly.Authentication;
using Microsoft.AspNetCore.Components.WebAssembly.Hosting;
using ParcelPrep.Web.Client.Internal;
using ParcelPrep.Web.Client.Managers;
using ParcelPrep.Web.Shared;

namespace ParcelPrep.Web.Client
{
    public class Program
    {
        public static async Task Main(string[] args)
        {
            var builder = WebAssemblyHostBuilder.CreateDefault(args);
            builder.RootComponents.Add<App>("#app");
            builder.RootComponents.Add<HeadOutlet>("head::after");
            var services = builder.Services;

            // Sign-in through the OpenID Connect provider of the Auth0 settings; the access token
            // for the API's audience goes with every call to the server.
            services.AddOidcAuthentication(options =>
            {
                builder.Configuration.Bind("Auth0", options.ProviderOptions);
                // "code" selects the authorization code flow.
                options.ProviderOptions.ResponseType = "code";
                options.ProviderOptions.AdditionalProviderParameters.Add("audience", builder.Configuration["Auth0:Audience"]);
                // Role checks in the pages match claims of this type.
                options.UserOptions.RoleClaim = ClaimTypes.Role;
            }).AddAccountClaimsPrincipalFactory<ArrayClaimsPrincipalFactory<RemoteUserAccount>>();
            services.AddScoped(sp =>
            {
                // This handler attaches the access token only to requests under the app's base
                // address.
                var handler = sp.GetRequiredService<BaseAddressAuthorizationMessageHandler>();
                // A delegating handler throws on its first send if it has no inner handler, so one
                // is set here.
                handler.InnerHandler = new HttpClientHandler();
                // Relative paths such as "Group/GetGroupEvents" used by the clients resolve
                // against this address.
                return new HttpClient(handler) { BaseAddress = new Uri(builder.HostEnvironment.BaseAddress) };
            });

            services.AddScoped<SessionStorageAccessor>();
            services.AddScoped<IAuthenticationManager, AuthenticationManager>();
            services.AddScoped<ToastService>();
            services.AddScoped<PostalScaleManager>();
            // An open generic registration, so each closed OrdersClient<,> a page asks for is
            // resolved.
            services.AddScoped(typeof(OrdersClient<,>));
            foreach (var client in new[]
            {
                typeof(ActiveGroupClient), typeof(AddressValidationClient), typeof(BinMapClient), typeof(BinsClient),
                typeof(CarrierMarkupClient), typeof(ContainerClient), typeof(CoreClient), typeof(OrderIntegrationsClient),
                typeof(PackageGroupClient), typeof(PackageManager), typeof(RateEstimateClient), typeof(RatesClient),
                typeof(ServiceRuleClient), typeof(ServiceTypesClient), typeof(ShippingAddressClient), typeof(SiteManager),
                typeof(UsersClient), typeof(WebJobClient), typeof(AccountClient), typeof(ClientManager),
                typeof(EmailConfigurationClient), typeof(FinancialClient), typeof(IntegrationConfigurationClient),
                typeof(IntegrationFieldMappingValueClient), typeof(IntegrationManager), typeof(MarkupClient),
                typeof(OrderShipmentClient), typeof(OrderShipmentPackageClient), typeof(PackageContainerTypeClient),
                typeof(PickupManager), typeof(PrintLabelClient), typeof(RecurlySubscriptionAddOnClient),
                typeof(SubClientManager), typeof(TrackNotificationConfigurationClient),
            })
            {
                // Each type is registered as itself. In WebAssembly a scope lasts as long as the
                // app, so one instance is shared across pages.
                services.AddScoped(client);
            }

            await builder.Build().RunAsync();
        }
    }
}
