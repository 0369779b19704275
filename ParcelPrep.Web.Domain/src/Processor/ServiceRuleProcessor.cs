/*
 * Wraps service-rule repository calls for the web layer so that delete, read, insert and update
 * each return a result object instead of throwing. The constructor builds a private AutoMapper
 * configuration between ServiceRule and ServiceRuleVM, and the read, insert and update methods
 * convert through it. On any exception a method logs the message and returns a failed result; only
 * delete and update attach a failure text.
 */
using AutoMapper;
using Microsoft.Extensions.Logging;
using ParcelPrep.Reports.Data;
using ParcelPrep.Reports.Data.Interfaces;
using ParcelPrep.Reports.Data.Models;
using ParcelPrep.Web.Domain.Interfaces;
using ParcelPrep.Web.Domain.Models;
using DaldeZoCore.Common.Models;
using ParcelPrep.Web.Shared;

namespace ParcelPrep.Web.Domain.Processor
{
    public class ServiceRuleProcessor : IServiceRuleProcessor
    {
        private readonly IServiceRuleRepository serviceRuleRepository;
        private readonly ILogger<ServiceRuleProcessor> logger;
        private readonly IMapper mapper;

        public ServiceRuleProcessor(IServiceRuleRepository serviceRuleRepository, ILogger<ServiceRuleProcessor> logger)
        {
            this.serviceRuleRepository = serviceRuleRepository;
            this.logger = logger;
            // The mapper is built here instead of injected, so it knows only this one pair of
            // types; ReverseMap lets insert and update turn a view model back into an entity, and
            // ServiceTypeDisplay is computed from ServiceType rather than copied.
            mapper = new MapperConfiguration(mapperConfig =>
            {
                mapperConfig.CreateMap<ServiceRule, ServiceRuleVM>()
                    .ForMember(d => d.ServiceTypeDisplay, o => o.MapFrom(s => DisplayModelUtility.GetServiceTypeDisplayValue(s.ServiceType)))
                    .ReverseMap();
            }).CreateMapper();
        }

        public async Task<IResult> DeleteServiceRule(int serviceRuleId)
        {
            try
            {
                await serviceRuleRepository.DeleteAsync(serviceRuleId);
                return Result.Success("Service rule has been deleted");
            }
            catch (Exception ex)
            {
                // Only the exception message is logged, and the caller receives a fixed text.
                logger.LogError(ex.Message);
                return Result.Fail("Service rule could not be deleted");
            }
        }

        public async Task<IResult<IEnumerable<ServiceRuleVM>>> GetServiceRules(int activeGroupId)
        {
            try
            {
                // A group with no rules yields a successful result holding an empty sequence.
                var rules = await serviceRuleRepository.QueryAsync(x => x.FkActiveGroupId == activeGroupId);

                // Select is deferred, so each rule is mapped when the caller enumerates the
                // returned sequence, not inside this method.
                return Result<IEnumerable<ServiceRuleVM>>.Success(rules.Select(x => mapper.Map<ServiceRuleVM>(x)));
            }
            catch (Exception ex)
            {
                logger.LogError(ex.Message);
                return Result<IEnumerable<ServiceRuleVM>>.Fail();
            }
        }

        public async Task<IResult<int>> InsertServiceRule(ServiceRuleVM vm)
        {
            try
            {
                var serviceRule = mapper.Map<ServiceRule>(vm);
                var newRule = await serviceRuleRepository.InsertAsync(serviceRule);
                
                // The Id comes from the entity the repository returns, not from the view model
                // passed in.
                return Result<int>.Success(newRule.Id, "Service rule has been added");
            }
            catch (Exception ex)
            {
                logger.LogError(ex.Message);
                return Result<int>.Fail();
            }
        }

        public async Task<IResult> UpdateServiceRule(ServiceRuleVM vm)
        {
            try
            {
                var serviceRule = mapper.Map<ServiceRule>(vm);
                await serviceRuleRepository.UpdateAsync(serviceRule);

                return Result.Success("Service rule has been updated");
            }
            catch (Exception ex)
            {
                logger.LogError(ex.Message);
                return Result.Fail("Service rule could not be updated");
            }
        }
    }
}
