/*
 * Manages a client's track notification configurations and the logo files used with them. It reads
 * configurations together with their sub-client, site and category names, saves them by rewriting
 * their category mappings and sub-client links, deletes them, and lists the available categories.
 * Logos are uploaded to, downloaded from and removed from a blob container whose name comes from
 * configuration. Each public method catches any exception and returns a failed IResult in its
 * place. The mapper, built once in the constructor, converts between the stored entity and its
 * view model in both directions.
 */
using AutoMapper;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Logging;
using ParcelPrep.Reports.Data.Interfaces;
using ParcelPrep.Reports.Data.Models;
using ParcelPrep.Web.Domain.Interfaces;
using ParcelPrep.Web.Domain.Models;
using ParcelPrep.Web.Shared.Models;
using DaldeZoCore.AzureExtensions.Interfaces;
using DaldeZoCore.Common.Models;

namespace ParcelPrep.Web.Domain.Processor
{
    public class TrackNotificationConfigurationProcessor : ITrackNotificationConfigurationProcessor
    {
        private readonly IConfiguration configuration;
        private readonly ILogger<TrackNotificationConfigurationProcessor> logger;
        private readonly IBulkRepository<TrackNotificationCategoryMapping> trackNotificationCategoryMappingBulkRepository;
        private readonly IClientRepository clientRepository;
        private readonly IFileHelper fileHelper;
        private readonly IMapper mapper;
        private readonly ISubClientRepository subClientRepository;
        private readonly ITrackNotificationCategoryMappingRepository trackNotificationCategoryMappingRepository;
        private readonly ITrackNotificationCategoryRepository trackNotificationCategoryRepository;
        private readonly ITrackNotificationConfigurationRepository trackNotificationConfigurationRepository;

        public TrackNotificationConfigurationProcessor(
            IConfiguration configuration,
            ILogger<TrackNotificationConfigurationProcessor> logger,
            IBulkRepository<TrackNotificationCategoryMapping> trackNotificationCategoryMappingBulkRepository,
            IClientRepository clientRepository,
            IFileHelper fileHelper,
            ITrackNotificationCategoryMappingRepository trackNotificationCategoryMappingRepository,
            ITrackNotificationCategoryRepository trackNotificationCategoryRepository,
            ITrackNotificationConfigurationRepository trackNotificationConfigurationRepository,
            ISubClientRepository subClientRepository)
        {
            this.configuration = configuration;
            this.logger = logger;
            this.trackNotificationCategoryMappingBulkRepository = trackNotificationCategoryMappingBulkRepository;
            this.clientRepository = clientRepository;
            this.fileHelper = fileHelper;
            this.subClientRepository = subClientRepository;
            this.trackNotificationCategoryMappingRepository = trackNotificationCategoryMappingRepository;
            this.trackNotificationCategoryRepository = trackNotificationCategoryRepository;
            this.trackNotificationConfigurationRepository = trackNotificationConfigurationRepository;

            // Both directions are registered because reads map entity to view model and SaveAsync
            // maps view model back to entity; list fields the maps leave untouched are filled in
            // by hand afterwards.
            mapper = new MapperConfiguration(mapperConfig =>
            {
                mapperConfig.CreateMap<TrackNotificationConfiguration, TrackNotificationConfigurationVM>();
                mapperConfig.CreateMap<TrackNotificationConfigurationVM, TrackNotificationConfiguration>();
            }).CreateMapper();
        }

        public async Task<IResult<List<TrackNotificationConfigurationVM>>> GetTrackNotificationConfigurations(string clientName)
        {
            try
            {
                // Sub-clients are fetched once for the whole client and then filtered in memory
                // for each configuration, rather than queried per configuration.
                var subClients = await subClientRepository.GetSubClientsByClientName(clientName);

                // All configurations are loaded and then filtered by the client's name in memory,
                // so this depends on FkClient being populated on each one.
                var configurations = (await trackNotificationConfigurationRepository.GetAll())
                    .Where(x => x.FkClient.Name == clientName);

                var configurationsVM = mapper.Map<List<TrackNotificationConfigurationVM>>(configurations);

                configurationsVM.ForEach(x => x.SubClientNames = subClients.Where(s => s.FkTrackNotificationConfigurationId == x.Id).Select(s => s.Name).ToList());
                // Site names are made distinct but sub-client names are not: two sub-clients at
                // the same site linked to configuration 5 give two SubClientNames and one
                // SiteName.
                configurationsVM.ForEach(x => x.SiteNames = subClients.Where(s => s.FkTrackNotificationConfigurationId == x.Id).Select(s => s.FkSite.Name).Distinct().ToList());

                foreach (var configuration in configurations)
                {
                    // Category names come from the entity's mappings, which the mapper does not
                    // handle; the view model is found by Id because the list was mapped from the
                    // same filtered sequence.
                    configurationsVM.FirstOrDefault(x => x.Id == configuration.Id).CategoryNames = configuration.FkCarrierEventCodeMappings.Select(x => x.FkTrackNotificationCategory.Name).ToList();
                }

                return Result<List<TrackNotificationConfigurationVM>>.Success(configurationsVM);
            }
            catch (Exception ex)
            {
                logger.LogError($"Could not retrieve track notification configurations for this client: {clientName}: {ex.Message}", ex);
                return Result<List<TrackNotificationConfigurationVM>>.Fail($"Could not retrieve track notification configurations for this client: {clientName}");
            }
        }

        public async Task<IResult> DeleteAsync(int id)
        {
            try
            {
                // Sub-client links and category mappings are cleared before the configuration row
                // is deleted, so no sub-client or mapping still points at it when the row goes.
                await subClientRepository.RemoveTrackNotificationConfiguration(id);
                await trackNotificationCategoryMappingRepository.DeleteByConfigurationId(id);

                await trackNotificationConfigurationRepository.DeleteAsync(id);

                return Result.Success("Track notification configuration has been deleted");
            }
            catch (Exception ex)
            {
                // The exception message is returned to the caller as-is and is not logged here.
                return Result.Fail(ex.Message);
            }
        }

        public async Task<IResult> SaveAsync(TrackNotificationConfigurationVM config)
        {
            try
            {
                // Convert to object for storage
                var configuration = mapper.Map<TrackNotificationConfiguration>(config);
                // The client is looked up by the view model's ClientName; if none is returned,
                // reading its Id throws and the catch turns that into a failed result.
                var client = await clientRepository.GetCurrentClient(config.ClientName);
                configuration.FKClientId = client.Id;

                // An Id of 0 marks a new configuration; any other value is treated as an update of
                // an existing row.
                if (config.Id == 0)
                {
                    // The reassignment matters: the inserted entity carries the generated Id,
                    // which the sub-client links and category mappings below are keyed on.
                    configuration = await trackNotificationConfigurationRepository.InsertAsync(configuration);
                }
                else
                {
                    // Config already existed, need to delete relevant category mappings and re-add
                    await trackNotificationCategoryMappingRepository.DeleteByConfigurationId(config.Id);
                    // On update the old category mappings are deleted before the row is updated
                    // and the old sub-client links are removed after it, so both are fully
                    // replaced from the view model. Saving categories B and C over a configuration
                    // that had A and B leaves exactly B and C.
                    configuration = await trackNotificationConfigurationRepository.UpdateAsync(configuration);
                    await subClientRepository.RemoveTrackNotificationConfiguration(configuration.Id);
                }

                // Links are made from both the chosen site names and the chosen sub-client names.
                await subClientRepository.AddTrackNotificationConfiguration(configuration.Id, config.SiteNames, config.SubClientNames);

                var trackNotificationCategories = await trackNotificationCategoryRepository.GetAll();
                var categoryMappings = new List<TrackNotificationCategoryMapping>();

                foreach (var categoryName in config.CategoryNames)
                {
                    // Category names with no matching category are skipped without error, and a
                    // name listed twice adds two identical mappings.
                    var category = trackNotificationCategories.FirstOrDefault(x => x.Name == categoryName);

                    if (category != null)
                    {
                        categoryMappings.Add(new TrackNotificationCategoryMapping
                        {
                            FkTrackNotificationConfigurationId = configuration.Id,
                            FkTrackNotificationCategoryId = category.Id
                        });
                    }
                }

                // Runs even when no categories matched, passing an empty list.
                await trackNotificationCategoryMappingBulkRepository.BulkInsertAsync(categoryMappings);

                return Result.Success("Track notification configuration has been saved");
            }
            catch (Exception ex)
            {
                return Result.Fail(ex.Message);
            }
        }

        public async Task<IResult> GetTrackNotificationCategories()
        {
            try
            {
                // Each category becomes a choice whose Value is its Name, matching the names
                // SaveAsync expects in CategoryNames, and whose displayed Text is its Description.
                var categories = (await trackNotificationCategoryRepository.GetAll())
                    .Select(x => new MultiSelectVM
                    {
                        Value = x.Name,
                        Text = x.Description
                    }).ToList();

                return Result<List<MultiSelectVM>>.Success(categories);
            }
            catch (Exception ex)
            {
                logger.LogError($"Could not retrieve track notification categories: {ex.Message}", ex);
                return Result<List<MultiSelectVM>>.Fail("Could not retrieve track notification categories");
            }
        }

        public async Task<IResult> UploadTrackingNotificationLogo(UploadRequest uploadRequest)
        {
            try
            {
                // The container name is read on each call from the TrackingNotificationLogosBlob
                // setting and falls back to an empty string when the setting is absent; the
                // download and remove methods read it the same way.
                var containerName = configuration.GetValue<string>("TrackingNotificationLogosBlob", string.Empty);
                var stream = new MemoryStream(uploadRequest.Data);
                // The blob name joins name and extension with a dot, so FileName "logo" and
                // Extension "png" store "logo.png"; the download and remove methods take that full
                // name.
                var fileName = $"{uploadRequest.FileName}.{uploadRequest.Extension}";

                await fileHelper.UploadStreamToBlobAsync(stream, containerName, fileName);

                return Result.Success();
            }
            catch (Exception e)
            {
                logger.LogError($"Could not upload tracking notification logo {uploadRequest.FileName}.", e);
                return Result.Fail("Could not upload tracking notification logo.");
            }
        }

        public async Task<IResult<byte[]>> DownloadTrackingNotificationLogo(string fileName)
        {
            try
            {
                var containerName = configuration.GetValue<string>("TrackingNotificationLogosBlob", string.Empty);
                var bytes = await fileHelper.DownloadBlobAsByteArrayAsync(containerName, fileName);

                return Result<byte[]>.Success(bytes);
            }
            catch (Exception e)
            {
                logger.LogError($"Could not download logo {fileName} from container", e);
                return Result<byte[]>.Fail("Could not download logo");
            }
        }

        public async Task<IResult> RemoveTrackingNotificationLogo(string fileName)
        {
            try
            {
                var containerName = configuration.GetValue<string>("TrackingNotificationLogosBlob", string.Empty);
                // This call takes the file name first and the container second, the reverse of the
                // download call's order.
                await fileHelper.DeleteBlobAsync(fileName, containerName);

                return Result.Success();
            }
            catch (Exception)
            {
                // Only the file name is logged; the caught exception is not passed to the logger.
                logger.LogError($"Could not remove logo {fileName}");
                return Result.Fail("Could not remove logo");
            }
        }
    }
}
