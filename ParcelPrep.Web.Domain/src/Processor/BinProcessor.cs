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

namespace ParcelPrep.Web.Domain.Processor
{
    /// <summary>
    /// Bin operations returning results instead of throwing; listing also splits each bin's
    /// drop-ship city-state-zip text into parts.
    /// </summary>
    public class BinProcessor : IBinProcessor
    {
        private readonly IBinRepository binRepository;
        private readonly IMapper mapper;

        public BinProcessor(IBinRepository binRepository, IMapper mapper)
        {
            this.binRepository = binRepository;
            this.mapper = mapper;
        }

        /// <summary>
        /// Get bin by bin ID
        /// </summary>
        /// <param name="id">Bin id</param>
        /// <returns><see cref="IResult"/> that contains a <see cref="BinVM"/>
        /// object if the operation is successful, If the operation
        /// fails will return string message about what went wrong</returns>
        public async Task<IResult<BinVM>> GetBinById(int id)
        {
            try
            {
                var result = await this.binRepository.QueryFirstOrDefaultAsync(x => x.Id == id);
                // A missing id gives a null entity, and the mapped result is still returned as
                // success.
                var binVm = mapper.Map<BinVM>(result);

                return Result<BinVM>.Success(binVm);
            }
            catch (Exception ex)
            {
                return Result<BinVM>.Fail(ex.Message);
            }
        }

        /// <summary>
        /// Retrieves all bins for the given site
        /// </summary>
        /// <param name="activeGroupId">the active group Id </param>
        /// <returns><see cref="IResult"/> that contains a <see cref="List{BinVM}"/>
        /// object if the operation is successful, If the operation
        /// fails will return string message about what went wrong</returns>
        public async Task<IResult<List<BinVM>>> GetAll(int activeGroupId)
        {
            try
            {
                // Bins are sorted by BinCode before mapping, so the returned list follows that
                // order.
                var results = (await binRepository.QueryAsync(x => x.FkActiveGroupId == activeGroupId))
                    .OrderBy(x => x.BinCode)
                    .Select(x => mapper.Map<BinVM>(x));

                var binVms = results.ToList();
                foreach (var bin in binVms)
                {
                    var (city, state, zip) = SplitCityStateZip(bin.DropShipSiteCsz);
                    bin.DropShipSiteCity = city;
                    bin.DropShipSiteState = state;
                    bin.DropShipSiteZip = zip;
                }

                return Result<List<BinVM>>.Success(binVms);
            }
            catch (Exception)
            {
                return Result<List<BinVM>>.Fail();
            }
        }

        /// <summary>
        /// Creates a bin entity
        /// </summary>
        /// <param name="bin">the bin value to create</param>
        /// <returns><see cref="IResult"/> that contains a <see cref="int"/> 
        /// object for the bin Id if the operation is successful,
        /// If the operation fails will return string message about what went wrong</returns>
        public async Task<IResult<int>> InsertBin(BinVM bin)
        {
            try
            {
                var binEntity = mapper.Map<Bin>(bin);
                var result = await this.binRepository.InsertAsync(binEntity);
                return Result<int>.Success(result.Id);
            }
            catch (Exception ex)
            {
                return Result<int>.Fail(ex.Message);
            }
        }

        /// <summary>
        /// Updates a bin
        /// </summary>
        /// <param name="binVM"><see cref="BinVM"/> </param>
        /// <returns><see cref="IResult"/> if operation is successful,
        /// If the operation fails will return string message about what went wrong</returns>
        public async Task<IResult> UpdateAsync(BinVM binVM)
        {
            try
            {
                var bin = mapper.Map<Bin>(binVM);

                await this.binRepository.UpdateAsync(bin);
                return Result.Success("Bin has been updated");
            }
            catch (Exception ex)
            {
                return Result.Fail(ex.Message);
            }
        }

        /// <summary>
        /// Deletes a bin by a bin ID
        /// </summary>
        /// <param name="binId">Bin id to delete</param>
        /// <returns><see cref="IResult"/> true if operation is successful,
        /// If the operation fails will return string message about what went wrong</returns>
        public async Task<IResult> DeleteAsync(int binId)
        {
            try
            {
                await this.binRepository.DeleteAsync(binId);
                return Result.Success("Bin has been deleted");
            }
            catch (Exception ex)
            {
                return Result.Fail(ex.Message);
            }
        }

        /// <summary>
        /// Splits on single spaces: the last token is the zip, the one before the state, and all
        /// earlier tokens rejoin as the city, e.g. "SAN ANTONIO TX 78201" gives ("SAN ANTONIO",
        /// "TX", "78201").
        /// </summary>
        private (string, string, string) SplitCityStateZip(string DropShipSiteCsz)
        {
            // A null input is treated as empty text; text with fewer than two tokens gives an
            // empty state below.
            var parts = (DropShipSiteCsz ?? string.Empty).Split(" ");
            string city = string.Empty;
            for (int i = 0; i < parts.Length - 2; i++)
            {
                city += " " + parts[i];
            }
            // Double spaces produce empty tokens, which shift these positions.
            string state = parts.Length > 1 ? parts[parts.Length - 2] : string.Empty;
            string zip = parts.LastOrDefault();
            return (city.Trim(), state, zip);
        }
    }
}
