/*
 * Serves the web layer's client screens from the client repository, using AutoMapper to turn
 * stored clients into select-list items, grid rows and shipping address view models, and to turn
 * view models back into entities for insert and update. Every method except the two list lookups
 * catches any exception, logs its message and returns a failed result with a fixed message instead
 * of throwing. Publishing is the one multi-step path. It marks the loaded client as published,
 * optionally registers web jobs under the client's name, uploads the client serialized as JSON to
 * the blob location named by the "ClientFileImport" setting, and only then saves the client.
 */
using AutoMapper;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Logging;
using ParcelPrep.Reports.Data.Interfaces;
using ParcelPrep.Web.Domain.Interfaces;
using ParcelPrep.Web.Domain.Models;
using ParcelPrep.Web.Shared;
using DaldeZoCore.AzureExtensions.Interfaces;
using DaldeZoCore.Common.Models;
using DaldeZoCore.Common.Utilities;
using DaldeZoCore.ParcelPrepExtensions.Models.JsonDtos;

namespace ParcelPrep.Web.Domain.Processor
{
    public class ClientProcessor : IClientProcessor
    {
        private readonly IClientRepository _clientRepository;

        private readonly IConfiguration _configuration;
        private readonly IFileHelper _fileHelper;
        private readonly ILogger<ClientProcessor> _logger;
        private readonly IMapper _mapper;
        private readonly IWebJobRepository _webJobRepository;

        public ClientProcessor(IClientRepository clientRepository,
            ILogger<ClientProcessor> logger,
            IConfiguration configuration,
            IFileHelper fileHelper,
            IMapper mapper, IWebJobRepository webJobRepository)
        {
            _clientRepository = clientRepository;
            _configuration = configuration;
            _fileHelper = fileHelper;
            _logger = logger;
            _mapper = mapper;
            _webJobRepository = webJobRepository;
        }

        public async Task<IEnumerable<SelectItemVM>> GetClients()
        {
            // Each client becomes a select item showing its Description, with Name as the value.
            // There is no try/catch here, so repository errors reach the caller.
            return (await _clientRepository.GetAll()).Select(x => new SelectItemVM
            {
                Text = x.Description,
                Value = x.Name
            });
        }

        public async Task<IEnumerable<ShippingAddressVM>?> GetShippingAddresses(string clientName)
        {
            // Maps every shipping address linked to the named client and builds the list eagerly.
            return (await _clientRepository.GetClientShippingAddresses(clientName)).FkShippingAddresses.Select(x =>
                _mapper.Map<ShippingAddressVM>(x)).ToList() ?? new List<ShippingAddressVM>();
        }

        public async Task<IResult<int>> GetClientIdFromClientName(string clientName)
        {
            try
            {
                // Any exception from the lookup or from reading Id becomes a failed result. The
                // caller gets only the fixed message, not the exception text.
                var client = await _clientRepository.GetCurrentClient(clientName);
                return Result<int>.Success(client.Id);
            }
            catch (Exception ex)
            {
                _logger.LogError("GetClientIdFromClientName has failed: " + ex.Message);
                return Result<int>.Fail("Could not retrieve client id");
            }
        }

        public async Task<IResult<IEnumerable<ClientVM>>> GetClientGridAsync()
        {
            try
            {
                // The Id > 0 predicate selects every client with a positive key.
                var result = await _clientRepository.QueryAsync(x => x.Id > 0);
                return Result<IEnumerable<ClientVM>>.Success(result.Select(x => _mapper.Map<ClientVM>(x)));
            }
            catch (Exception ex)
            {
                _logger.LogError(ex.Message);
                return Result<IEnumerable<ClientVM>>.Fail("Could not retrieve clients");
            }
        }

        public async Task<IResult> PublishAsync(ClientPublishRequest request)
        {
            try
            {
                // The client is loaded by id. Publishing proceeds only for an existing client that
                // has not yet been published.
                var client = await _clientRepository.QueryFirstOrDefaultAsync(x => x.Id == request.ClientId);

                var clientBlob = _configuration.GetValue<string>("ClientFileImport");

                // This check makes publishing a one-time operation per client.
                if (client == null || client.IsPublished)
                {
                    return Result.Fail("Client has been published already or doesn't exist");
                }

                client.PublishedDateUtc = DateTime.UtcNow;
                client.IsPublished = true;
                client.PublishedBy = request.PublishedBy;
                client.StartDateUtc = request.LocalStartDate;
                // The check passes for any start later than one day before now. For example, if it
                // is now 10:00, a start at 11:00 the previous day passes and one at 09:00 the
                // previous day fails. On failure, the publish fields set above stay unsaved.
                if (client.StartDateUtc > DateTime.UtcNow.AddDays(-1))
                {
                    // The package-import job is created only when requested. It is tied to the
                    // client through JobGroupName.
                    if (request.EnablePackageImports)
                    {
                        var packageFileWebJob = new ParcelPrep.Reports.Data.Models.WebJob
                        {
                            JobGroupName = client.Name,
                            JobType = "PACKAGEFILEIMPORT",
                            JobDescription = "Process Import Package Json Files",
                            TimeZone = "CENTRAL",
                            IsEnabled = true,
                            CreateDateUtc = DateTime.UtcNow
                        };

                        await _webJobRepository.GetOrAddWebJob(packageFileWebJob);
                    }

                    // The rules-export job follows the same pattern as the import job, with job
                    // type RULESEXPORT.
                    if (request.EnablePublishing)
                    {
                        var rulesWebJob = new ParcelPrep.Reports.Data.Models.WebJob
                        {
                            JobGroupName = client.Name,
                            JobType = "RULESEXPORT",
                            JobDescription = "Export json business rules to API after client publish",
                            TimeZone = "CENTRAL",
                            IsEnabled = true,
                            CreateDateUtc = DateTime.UtcNow
                        };

                        await _webJobRepository.GetOrAddWebJob(rulesWebJob);
                    }

                    // Mapping happens after the publish fields are set, so any of them that the
                    // mapping copies reflect this publish.
                    var clientFileJson = JsonUtility<ClientFileJson>.Serialize(_mapper.Map<ClientFileJson>(client));

                    var sources = new List<string> { clientFileJson };

                    // The blob name is the client name plus local server time to the minute
                    // (yyyyMMddHHmm), unlike the UTC timestamps stored on the client and jobs.
                    await _fileHelper.UploadListOfStringsToBlobAsync(sources, clientBlob,
                        $"{client.Name}_{DateTime.Now:yyyyMMddHHmm}");

                    // The published state is saved after the jobs are queued and the file is
                    // uploaded, so a step that throws leaves the client unpublished for a retry.
                    await _clientRepository.UpdateAsync(client);
                    return Result.Success("Client has been published");
                }

                // Reached when the start date fails the window check above.
                return Result.Fail("Please select a date in the future");
            }
            catch (Exception ex)
            {
                // Only the exception message is logged. Any failure in loading, job registration,
                // upload or save ends here.
                _logger.LogError(ex.Message);
                return Result.Fail("Could not add client");
            }
        }

        public async Task<IResult> UpdateClientAsync(ClientVM vm)
        {
            try
            {
                // The entity is built entirely from the view model, so the update writes whatever
                // values the view model carries.
                var client = _mapper.Map<ParcelPrep.Reports.Data.Models.Client>(vm);

                await _clientRepository.UpdateAsync(client);
                return Result.Success("Client has been updated");
            }
            catch (Exception ex)
            {
                _logger.LogError(ex.Message);
                return Result.Fail("Could not edit client");
            }
        }

        public async Task<IResult> InsertClientAsync(ClientVM vm)
        {
            try
            {
                var client = _mapper.Map<ParcelPrep.Reports.Data.Models.Client>(vm);
                // Spaces are stripped and the name is upper-cased, so " Acme Foods " becomes
                // "ACMEFOODS". A null name throws and is reported as a failure.
                client.Name = client.Name.Replace(" ", "").Trim().ToUpper();
                var result = await _clientRepository.InsertAsync(client);
                // The new client's Id is returned inside a Result<int>.
                return Result<int>.Success(result.Id);
            }
            catch (Exception ex)
            {
                _logger.LogError(ex.Message);
                return Result<int>.Fail("Could not add client");
            }
        }
    }
}
