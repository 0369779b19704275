// Stand-in for the maker's common library: the client of the order system (PrintSmith Vision, MIS).
// It answers from files in <DataFolder>/printsmithvision/: invoices.json (a list of invoices),
// productionlocations.json (a list of names), each read as empty when missing, and
// charges/<invoice id>.json (the shipping charges added to an invoice).
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using DaldeZoCore.Common.Models;
using DaldeZoCore.Integrations.Interfaces;
using DaldeZoCore.Integrations.Models.PrintSmithVision;
using DaldeZoCore.Integrations.Models.PrintSmithVision.Request;
using Microsoft.Extensions.Configuration;

namespace DaldeZoCore.Services
{
    /// <summary>
    /// Every call needs an http(s) base URL, an API user name and a password; the token is derived
    /// from the three.
    /// </summary>
    public class PrintSmithVisionApiClient : IPrintSmithVisionApiClient
    {
        private static readonly JsonSerializerOptions Json = new JsonSerializerOptions(JsonSerializerDefaults.Web) { WriteIndented = true };
        private static readonly SemaphoreSlim ChargesLock = new SemaphoreSlim(1, 1);
        private readonly IConfiguration configuration;

        public PrintSmithVisionApiClient(IConfiguration configuration)
        {
            this.configuration = configuration;
        }

        public Task<PsvTokenResponse> GetToken(PsvRequest request)
        {
            var problem = Check(request);
            var token = problem != null ? null : "psv-" + Convert.ToHexString(SHA256.HashData(Encoding.UTF8.GetBytes($"{request.BaseUrl.TrimEnd('/')}|{request.ApiUserName}|{request.ApiUserPassword}")))[..32].ToLowerInvariant();
            return Task.FromResult(new PsvTokenResponse { IsSuccessful = problem == null, Message = problem, Token = token });
        }

        public async Task<PsvProductionLocationsResponse> GetProductionLocations(PsvRequest request)
        {
            var problem = Check(request);
            return new PsvProductionLocationsResponse
            {
                IsSuccessful = problem == null,
                Message = problem,
                ProductionLocations = problem != null ? new List<string>() : await this.Read<List<string>>("productionlocations.json")
            };
        }

        /// <summary>
        /// All the invoices of the file.
        /// </summary>
        public async Task<PsvInvoicesResponse> GetInvoices(PsvRequest request)
        {
            var problem = Check(request);
            return new PsvInvoicesResponse
            {
                IsSuccessful = problem == null,
                Message = problem,
                Invoices = problem != null ? new List<Invoice>() : await this.Read<List<Invoice>>("invoices.json")
            };
        }

        public async Task<PsvInvoiceResponse> GetInvoice(PsvGetInvoiceRequest request)
        {
            var problem = Check(request);
            var invoice = problem != null ? null : (await this.Read<List<Invoice>>("invoices.json")).FirstOrDefault(i => i.InvoiceId == request.InvoiceId);
            return new PsvInvoiceResponse
            {
                IsSuccessful = invoice != null,
                Message = problem ?? (invoice == null ? $"Invoice {request.InvoiceId} was not found." : null),
                Invoice = invoice
            };
        }

        /// <summary>
        /// Adds the charges to those already on the invoice.
        /// </summary>
        public Task<BaseResponse> AddCharge(PsvAddChargesRequest request)
        {
            return this.WriteCharges(request, request.InvoiceId, existing => existing.Concat(request.InvoiceCharges ?? new List<InvoiceCharge>()).ToList());
        }

        /// <summary>
        /// Replaces the invoice's charges with the reconciliatory charges.
        /// </summary>
        public Task<BaseResponse> ReconcileInvoiceCharges(PsvReconcileInvoiceChargesRequest request)
        {
            return this.WriteCharges(request, request.InvoiceId, _ => request.ReconciliatoryCharges ?? new List<InvoiceCharge>());
        }

        private async Task<BaseResponse> WriteCharges(PsvRequest request, int invoiceId, Func<List<InvoiceCharge>, List<InvoiceCharge>> change)
        {
            var problem = Check(request);
            if (problem == null && !(await this.Read<List<Invoice>>("invoices.json")).Any(i => i.InvoiceId == invoiceId))
            {
                problem = $"Invoice {invoiceId} was not found.";
            }

            if (problem != null)
            {
                return new BaseResponse { IsSuccessful = false, Message = problem };
            }

            var name = $"charges/{invoiceId}.json";
            await ChargesLock.WaitAsync();
            try
            {
                var charges = change(await this.Read<List<InvoiceCharge>>(name));
                await DataFolder.WriteAsync(DataFolder.Path(this.configuration, "printsmithvision", name), JsonSerializer.Serialize(charges, Json));
                return new BaseResponse { IsSuccessful = true, Message = $"Invoice {invoiceId} has {charges.Count} shipping charge(s)." };
            }
            finally
            {
                ChargesLock.Release();
            }
        }

        private async Task<T> Read<T>(string name) where T : new()
        {
            var path = DataFolder.Path(this.configuration, "printsmithvision", name);
            return File.Exists(path) ? JsonSerializer.Deserialize<T>(await File.ReadAllTextAsync(path), Json) ?? new T() : new T();
        }

        private static string Check(PsvRequest request)
        {
            if (request == null || !Uri.TryCreate(request.BaseUrl, UriKind.Absolute, out var uri) || (uri.Scheme != "http" && uri.Scheme != "https"))
            {
                return "The base URL must be an http or https address.";
            }

            return string.IsNullOrWhiteSpace(request.ApiUserName) || string.IsNullOrWhiteSpace(request.ApiUserPassword)
                ? "The API user name and password are required."
                : null;
        }
    }
}
