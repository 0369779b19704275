/*
 * Serves bin map records by mapping between BinMapVM view models and the Reports.Data BinMap
 * entity with AutoMapper, then calling the repositories. Reads also look up the site time zone of
 * the record's active group and fill LocalCreateDate from the stored UTC create date.
 * Single-record writes use the bin map repository, while batch saves use the bulk repository. Most
 * methods return failures as a Result carrying the exception message instead of throwing.
 */
using AutoMapper;
using ParcelPrep.Reports.Data.Interfaces;
using ParcelPrep.Reports.Data.Models;
using ParcelPrep.Web.Domain.Interfaces;
using ParcelPrep.Web.Domain.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using DaldeZoCore.Common.Models;
using DaldeZoCore.Common.Utilities;

namespace ParcelPrep.Web.Domain.Processor
{
    public class BinMapProcessor : IBinMapProcessor
    {
        private readonly IActiveGroupRepository activeGroupRepository;
        private readonly IBinMapRepository binMapRepository;
        private readonly IBulkRepository<Reports.Data.Models.BinMap> bulkRepository;
        private readonly IMapper mapper;

        public BinMapProcessor(IActiveGroupRepository activeGroupRepository, IBinMapRepository binMapRepository, IBulkRepository<Reports.Data.Models.BinMap> bulkRepository, IMapper mapper)
        {
            this.activeGroupRepository = activeGroupRepository;
            this.binMapRepository = binMapRepository;
            this.bulkRepository = bulkRepository;
            this.mapper = mapper;
        }

        public async Task<IResult<int>> CreateBinMap(BinMapVM vm)
        {
            try
            {
                var binmap = mapper.Map<Reports.Data.Models.BinMap>(vm);
                var result = await this.binMapRepository.InsertAsync(binmap);
                // The new record's key is taken from the Id of the entity the insert hands back.
                return Result<int>.Success(result.Id);
            }
            catch (Exception ex)
            {
                return Result<int>.Fail(ex.Message);
            }
        }

        public async Task<IResult> DeleteBinMap(int id)
        {
            try
            {
                await this.binMapRepository.DeleteAsync(id);
                return Result.Success();
            }
            catch (Exception ex)
            {
                return Result.Fail(ex.Message);
            }
        }

        public async Task<IResult<BinMapVM>> GetBinMapById(int id)
        {
            try
            {
                var binmap = await this.binMapRepository.QueryFirstOrDefaultAsync(x => x.Id == id);
                // The time zone depends on the record's own active group, so it can only be looked
                // up after the record is loaded. Any exception here or in mapping is returned as a
                // failed result with its message.
                var timezone = await this.activeGroupRepository.GetSiteTimezoneByActiveGroupId(binmap.FkActiveGroupId);
                var result = mapper.Map<BinMapVM>(binmap);
                result.LocalCreateDate = TimeZoneUtility.GetLocalTimeFromUTC(result.CreateDateUTC, timezone);
                return Result<BinMapVM>.Success(result);
            }
            catch (Exception ex)
            {
                return Result<BinMapVM>.Fail(ex.Message);
            }
        }

        public async Task<IResult<List<BinMapVM>>> GetBinMaps(int activeGroupId)
        {
            try
            {
                // One time-zone lookup serves the whole list, because every queried bin map
                // belongs to this active group.
                var timezone = await this.activeGroupRepository.GetSiteTimezoneByActiveGroupId(activeGroupId);
                var binmaps = (await this.binMapRepository.QueryAsync(x => x.FkActiveGroupId == activeGroupId)).Select(x =>
                {
                    return mapper.Map<BinMapVM>(x);
                }).ToList();
                // LocalCreateDate is set after mapping, from each view model's CreateDateUTC and
                // the shared zone.
                binmaps.ForEach(x => x.LocalCreateDate = TimeZoneUtility.GetLocalTimeFromUTC(x.CreateDateUTC, timezone));
                return Result<List<BinMapVM>>.Success(binmaps);
            }
            catch (Exception ex)
            {
                return Result<List<BinMapVM>>.Fail(ex.Message); 
            }
        }

        public async Task<IResult> InsertOrUpdateBinMaps(List<BinMapVM> binmaps)
        {
            // This method has no try/catch, so an exception from mapping or from the bulk call
            // reaches the caller. A false from the bulk call becomes a failure with no message.
            // ToList runs the lazy mapping once, before the call.
            var entities = binmaps.Select(x => mapper.Map<Reports.Data.Models.BinMap>(x));
            if (await bulkRepository.BulkInsertOrUpdateAsync(entities.ToList()))
            {
                return Result.Success();
            }
            return Result.Fail();
        }

        public async Task<IResult> UpdateBinMap(BinMapVM vm)
        {
            try
            {
                var binmap = mapper.Map<Reports.Data.Models.BinMap>(vm);
                await this.binMapRepository.UpdateAsync(binmap);
                return Result.Success();
            }
            catch (Exception ex)
            { 
                return Result.Fail(ex.Message); 
            }
        }
    }
}
