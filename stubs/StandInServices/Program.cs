// Stands in for the outside services ParcelPrep calls over HTTP: the sign-in service (Auth0, OpenID Connect),
// the maker's package API (CreatePackageApiURL) and the UPS, USPS and FedEx OAuth sign-in and token services.
using StandInServices;

var builder = WebApplication.CreateBuilder(args);
var origins = builder.Configuration.GetSection("ClientOrigins").Get<string[]>() ?? Array.Empty<string>();
builder.Services.AddCors(o => o.AddDefaultPolicy(p => p.WithOrigins(origins).AllowAnyHeader().AllowAnyMethod()));
builder.Services.AddSingleton(new TokenSigner(Path.Combine(builder.Environment.ContentRootPath, builder.Configuration["DataFolder"] ?? "data")));

var app = builder.Build();
app.UseCors();
app.MapSignIn();
app.MapPackageApi();
app.MapCarrierOAuth();
app.Run();

/// <summary>
/// Visible to the tests, which start this app in process.
/// </summary>
public partial class Program
{
}
