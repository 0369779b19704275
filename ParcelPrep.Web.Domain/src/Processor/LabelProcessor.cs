/*
 * Handles two label tasks: creating a package through a remote HTTP API, and rendering base64 ZPL
 * into PDF bytes. The HTTP client is built once in the constructor with the base URL from
 * configuration, while the API key is read from configuration on each call. Both methods catch
 * every exception and return a Fail result with no message and no logging.
 */
using Microsoft.Extensions.Configuration;
using DaldeZoCore.Common.Models;
using ParcelPrep.Web.Domain.Interfaces;
using ParcelPrep.Web.Shared.Models;
using System;
using System.Net.Http;
using DaldeZoCore.LabelExtensions.Interfaces;
using DaldeZoCore.Common.Utilities;
using System.Net.Http.Json;
using Neodynamic.SDK.ZPLPrinter;
using System.IO;

namespace ParcelPrep.Web.Domain.Processor
{
    public class LabelProcessor : ILabelProcessor
    {
        private readonly ILabelGeneratorService labelGeneratorService;
        private readonly HttpClient httpClient;
        private IConfiguration configuration;

        public LabelProcessor(ILabelGeneratorService labelGeneratorService, IConfiguration configuration)
        {
            this.labelGeneratorService = labelGeneratorService;
            this.configuration = configuration;

            // CreatePackageApiURL must be an absolute URL; the Uri constructor throws on an empty
            // string, so a missing setting fails construction of the processor.
            var apiURL = configuration.GetSection("CreatePackageApiURL")?.Value;
            this.httpClient = new HttpClient
            {
                BaseAddress = new Uri(apiURL ?? string.Empty)
            };
        }

        public async Task<IResult<CreatePackageResponse>> CreateSinglePackage(CreatePackageRequest request)
        {
            try
            {
                // The path starts with '/', so it resolves against the host root of BaseAddress
                // and drops any path the configured URL carries.
                var createPkgRequest = new HttpRequestMessage(HttpMethod.Post, "/api/Package/CreatePackage/CreatePackage");
                createPkgRequest.Headers.Add("X-Api-Key", configuration.GetSection("CreatePackageApiKey")?.Value);
                createPkgRequest.Content = new StringContent(JsonUtility<CreatePackageRequest>.Serialize(request), null, "application/json");

                var createPkgHttpResponse = await this.httpClient.SendAsync(createPkgRequest);
                // The body is deserialised as CreatePackageResponse; a body that cannot be read
                // that way throws and yields Fail.
                return Result<CreatePackageResponse>.Success(await createPkgHttpResponse.Content.ReadFromJsonAsync<CreatePackageResponse>());
            }
            catch (Exception)
            {
                return Result<CreatePackageResponse>.Fail();
            }
        }

        public async Task<IResult<byte[]>> GetPdfAsync(string base64ZPL, string packageContainerType)
        {
            try
            {
                // Decodes the base64 text into ZPL, has the label service render it as a PDF
                // stream, and copies that stream into a byte array for the result.
                var zpl = StringUtility.ConvertFromFromBase64(base64ZPL);
                var stream = await labelGeneratorService.GenerateLabelAsync(zpl, RenderOutputFormat.PDF);
                using (var memoryStream = new MemoryStream())
                {
                    stream.CopyTo(memoryStream);
                    return Result<byte[]>.Success(memoryStream.ToArray());
                }
            }
            catch (Exception)
            {
                return Result<byte[]>.Fail();
            }
        }
    }
}
