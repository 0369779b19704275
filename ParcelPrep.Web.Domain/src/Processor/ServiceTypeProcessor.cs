/*
 * Reads carrier service types from the repository and turns them into view models, lookup
 * dictionaries or display text. GetServiceTypeLookup builds on GetServiceTypes and returns either
 * a type-to-description map over all carriers or the map for one carrier, while GetServiceType
 * picks a single carrier and type pair. The three update methods each fetch the non-container
 * types once, then overwrite a field on every passed-in object whose carrier and type match,
 * leaving unmatched objects as they were. Only the Result-returning methods catch exceptions; the
 * update methods let repository errors reach the caller.
 */
using AutoMapper;

using Microsoft.Extensions.Logging;

using ParcelPrep.Reports.Data;
using ParcelPrep.Reports.Data.Interfaces;
using ParcelPrep.Reports.Data.Models;
using ParcelPrep.Web.Domain.Interfaces;
using ParcelPrep.Web.Domain.Models;
using ParcelPrep.Web.Shared.Models;
using DaldeZoCore.Common.Models;

namespace ParcelPrep.Web.Domain.Processor
{
    public class ServiceTypeProcessor : IServiceTypeProcessor
    {
        private readonly ILogger<ServiceTypeProcessor> logger;
        private readonly IMapper mapper;
        private readonly IServiceTypeRepository serviceTypeRepository;

        public ServiceTypeProcessor(IServiceTypeRepository ServiceTypeRepository, ILogger<ServiceTypeProcessor> logger, IMapper mapper)
        {
            this.logger = logger;
            this.mapper = mapper;
            this.serviceTypeRepository = ServiceTypeRepository;
        }

        /// <summary>
        /// A null carrier means every carrier is included. The dictionary starts empty, so if
        /// GetServiceTypes reports failure this method still returns success with no entries.
        /// </summary>
        public async Task<IResult<Dictionary<string, string>>> GetServiceTypeLookup(bool isContainerType, string carrier = null)
        {
            Dictionary<string, string> result = new Dictionary<string, string>();

            try
            {
                var serviceTypes = await GetServiceTypes(isContainerType);
                if (serviceTypes.Succeeded)
                {
                    if (carrier == null)
                    {
                        // When one Type has several Descriptions, such as the same type under two
                        // carriers, the first Description is kept.
                        result = serviceTypes.Data.GroupBy(st => st.Type).ToDictionary(g => g.Key, g => g.First().Description);
                    }
                    else
                    {
                        // Distinct compares Type and Description together, so two rows ("G",
                        // "Ground") for one carrier collapse into one entry, but ("G", "Ground")
                        // and ("G", "Ground Saver") both survive and ToDictionary throws on the
                        // repeated key, which the catch below turns into a failed result.
                        result = serviceTypes.Data.Where(st => st.Carrier == carrier).Select(st => new { Type = st.Type, Description = st.Description }).Distinct().ToDictionary(t => t.Type, t => t.Description);
                    }
                }
            }
            catch (Exception ex)
            {
                logger.LogError(ex.Message);
                return Result<Dictionary<string, string>>.Fail();
            }

            return Result<Dictionary<string, string>>.Success(result);
        }

        public async Task<IResult<IEnumerable<ServiceTypeVM>>> GetServiceTypes(bool isContainerType)
        {
            try
            {
                var serviceTypes = await serviceTypeRepository.GetServiceTypes(isContainerType);
                // The mapping is deferred until enumeration; GetServiceTypeLookup enumerates it
                // inside its own try block.
                return Result<IEnumerable<ServiceTypeVM>>.Success(serviceTypes.Select(x => mapper.Map<ServiceTypeVM>(x)));
            }
            catch (Exception ex)
            {
                logger.LogError(ex.Message);
                return Result<IEnumerable<ServiceTypeVM>>.Fail();
            }
        }

        public async Task<IResult<ServiceTypeVM>> GetServiceType(bool isContainerType, string carrier, string serviceType)
        {
            try
            {
                var serviceTypes = await serviceTypeRepository.GetServiceTypes(isContainerType);
                // With no match, an empty ServiceType is mapped, so the result still reports
                // success and holds a default-valued view model; Succeeded alone does not show
                // whether the pair was found.
                var _serviceType = serviceTypes.FirstOrDefault(x => x.Carrier == carrier && x.Type == serviceType) ?? new ServiceType();
                return Result<ServiceTypeVM>.Success(mapper.Map<ServiceTypeVM>(_serviceType));
            }
            catch (Exception ex)
            {
                logger.LogError(ex.Message);
                return Result<ServiceTypeVM>.Fail();
            }
        }

        public async Task UpdateServiceTypeDisplay(ServiceTypeDisplayVM serviceTypeDisplayVM)
        {
            // A single item is wrapped in a list so that it follows the same lookup path as a
            // batch.
            await UpdateServiceTypeDisplay(new List<ServiceTypeDisplayVM> { serviceTypeDisplayVM });
        }

        /// <summary>
        /// Packages are changed in place: a package with carrier "X" and ServiceType "G" whose
        /// match has Description "Ground" ends with ServiceType "Ground", and the code it held is
        /// lost.
        /// </summary>
        public async Task UpdateServiceType(List<Package> packages)
        {
            // The false argument limits matching to non-container service types, as in both
            // display methods below.
            var serviceTypes = await serviceTypeRepository.GetServiceTypes(false);

            foreach (var package in packages)
            {
                var serviceType = serviceTypes.FirstOrDefault(s => s.Carrier == package.Carrier && s.Type == package.ServiceType);
                if (serviceType != null)
                {
                    package.ServiceType = serviceType.Description;
                }
            }
        }

        public async Task UpdateServiceTypeDisplayForDashboard(IEnumerable<ServiceTypeDisplayVM> serviceTypeDisplayVMs)
        {
            var serviceTypes = await serviceTypeRepository.GetServiceTypes(false);

            foreach (var serviceTypeVM in serviceTypeDisplayVMs)
            {
                var serviceType = serviceTypes.FirstOrDefault(s => s.Carrier == serviceTypeVM.Carrier && s.Type == serviceTypeVM.ServiceType);
                if (serviceType != null)
                {
                    // The dashboard text joins carrier and abbreviation, so carrier "X" with
                    // abbreviation "GR" shows as "X-GR".
                    serviceTypeVM.ServiceTypeDisplay = serviceType.Carrier + "-" + serviceType.Abbreviation;
                }
            }
        }

        public async Task UpdateServiceTypeDisplay(IEnumerable<ServiceTypeDisplayVM> serviceTypeDisplayVMs)
        {
            var serviceTypes = await serviceTypeRepository.GetServiceTypes(false);

            foreach (var serviceTypeVM in serviceTypeDisplayVMs)
            {
                var serviceType = serviceTypes.FirstOrDefault(s => s.Carrier == serviceTypeVM.Carrier && s.Type == serviceTypeVM.ServiceType);
                if (serviceType != null)
                {
                    // This overload writes the full description, whereas the dashboard variant
                    // above writes the shorter carrier-abbreviation form.
                    serviceTypeVM.ServiceTypeDisplay = serviceType.Description;
                }
            }
        }
    }
}
