/*
 * Lists, saves and deletes a client's email server configurations and keeps subclient links to
 * them in step. Each subclient points to at most one configuration through
 * FkEmailServerConfigurationId. Listing rebuilds each configuration's site and subclient names
 * from those links, saving replaces the links, and deleting clears them before removing the
 * configuration. Save and delete return the exception message in a failed Result, while listing
 * logs the error and returns a fixed message.
 */
using AutoMapper;
using ParcelPrep.Reports.Data;
using ParcelPrep.Reports.Data.Interfaces;
using ParcelPrep.Reports.Data.Models;
using ParcelPrep.Web.Domain.Interfaces;
using ParcelPrep.Web.Shared.Models;
using DaldeZoCore.Common.Models;
using Microsoft.Extensions.Logging;

namespace ParcelPrep.Web.Domain.Processor
{
    public  class EmailConfigurationProcessor : IEmailConfigurationProcessor
    {
        private readonly ILogger<EmailConfigurationProcessor> logger;
        private readonly IClientRepository clientRepository;
        private readonly IMapper mapper;
        private readonly ISubClientRepository subClientRepository;
        private readonly IEmailServerConfigurationRepository emailServerConfigurationRepository;

        public EmailConfigurationProcessor(ILogger<EmailConfigurationProcessor> logger, IClientRepository clientRepository,
            IEmailServerConfigurationRepository emailServerConfigurationRepository, ISubClientRepository subClientRepository)
        {
            this.logger = logger;
            this.clientRepository = clientRepository;
            this.subClientRepository = subClientRepository;
            this.emailServerConfigurationRepository = emailServerConfigurationRepository;
            // The mapper is built per instance and maps both ways between the entity and the view
            // model by matching member names.
            this.mapper = new MapperConfiguration(mapperConfig => { mapperConfig.CreateMap<EmailServerConfiguration, EmailServerConfigurationVM>(); mapperConfig.CreateMap<EmailServerConfigurationVM, EmailServerConfiguration>(); }).CreateMapper();
        }
        /// <summary>
        /// Loads every configuration and filters in memory by exact client Name. Each view model
        /// then gets the subclients that point to its Id and the distinct sites of those
        /// subclients. For example, subclients S1 and S2, both at site X and both linked to
        /// configuration 5, give SubClientNames [S1, S2] and SiteNames [X]. A configuration with no
        /// linked subclients gets empty lists.
        /// </summary>
        public async Task<IResult<List<EmailServerConfigurationVM>>> GetEmailServerConfigurations(string clientName)
        {
            try
            {
                var subClients = await subClientRepository.GetSubClientsByClientName(clientName);
                var allConfigurations = await emailServerConfigurationRepository.GetAll();
                IEnumerable<EmailServerConfiguration> existingConfigurations = allConfigurations.Where(x => x.FkClient.Name == clientName);

                var vm = mapper.Map<List<EmailServerConfigurationVM>>(existingConfigurations);

                vm.ForEach(x => x.SubClientNames = subClients.Where(s => s.FkEmailServerConfigurationId == x.Id).Select(s => s.Name).ToList());
                vm.ForEach(x => x.SiteNames = subClients.Where(s => s.FkEmailServerConfigurationId == x.Id).Select(s => s.FkSite.Name).Distinct().ToList());
                return Result<List<EmailServerConfigurationVM>>.Success(vm);
            }
            catch (Exception e)
            {
                logger.LogError("Could not retrieve email server configurations for this client: " + clientName + ": " + e.Message, e);
                return Result<List<EmailServerConfigurationVM>>.Fail("Could not retrieve email server configurations for this client: " + clientName);
            }
        }

        public async Task<IResult> DeleteAsync(int id)
        {
            try
            {
                // The links are cleared first, so that no subclient still refers to the
                // configuration when it is deleted.
                await subClientRepository.RemoveEmailServerConfiguration(id);
                await emailServerConfigurationRepository.DeleteAsync(id);
                return Result.Success("Email server configuration has been deleted");
            }
            catch (Exception e)
            {
                return Result.Fail(e.Message);
            }
        }

        /// <summary>
        /// An Id of 0 means a new configuration, so it is inserted; any other Id is updated and its
        /// existing links are removed. In both cases the links are then rebuilt from the given site
        /// and subclient names, so they are replaced rather than merged.
        /// </summary>
        public async Task<IResult> SaveAsync(EmailServerConfigurationVM config)
        {
            try
            {
                var map = mapper.Map<EmailServerConfiguration>(config);
                var client = await clientRepository.GetCurrentClient(config.ClientName);
                // The client foreign key comes from looking up ClientName, not from the mapped
                // view model.
                map.FKClientId = client.Id;
                if (config.Id == 0)
                {
                    // The inserted entity is kept so that its generated Id is the one passed when
                    // the links are added below.
                    map = await emailServerConfigurationRepository.InsertAsync(map);
                }
                else
                {
                    map = await emailServerConfigurationRepository.UpdateAsync(map);
                    await subClientRepository.RemoveEmailServerConfiguration(map.Id);
                }
                await subClientRepository.AddEmailServerConfiguration(map.Id, config.SiteNames, config.SubClientNames);

                return Result.Success("Email server configuration has been saved");
            }
            catch (Exception e)
            {
                return Result.Fail(e.Message);
            }
        }
    }
}
