/*
 * Manages markup pricing rules through a repository. Insert and Update map a view model to a
 * Markup entity with AutoMapper and save it, Delete removes a rule by id, and GetMarkups builds an
 * untracked, ordered projection of one active group's rules from a context the caller supplies.
 * NextBetweenPrice and ValidateMarkup read the rules that share a proposed rule's active group,
 * carrier, service type, package container type, integration type and account name. ValidateMarkup
 * runs ordered checks and stops at the first failure. A rule that fails a check still comes back
 * as a successful result whose payload has IsSuccessful false, while Fail results are used for
 * caught exceptions.
 */
using AutoMapper;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Logging;
using ParcelPrep.Reports.Data;
using ParcelPrep.Reports.Data.Interfaces;
using ParcelPrep.Reports.Data.Models;
using ParcelPrep.Web.Domain.Interfaces;
using ParcelPrep.Web.Domain.Models.Markup;
using System;
using System.Threading.Tasks;
using DaldeZoCore.Common.Models;
using DaldeZoCore.ParcelPrepExtensions.Models.Markup;
using DaldeZoCore.Common.Utilities;
using System.Linq;

namespace ParcelPrep.Web.Domain.Processor
{
    /// <summary>
    /// Exceptions in Insert, Update, Delete, GetMarkups and ValidateMarkup are caught and logged
    /// here rather than passed to callers, whereas NextBetweenPrice lets repository exceptions
    /// propagate.
    /// </summary>
    public class MarkupProcessor : IMarkupProcessor
    {
        private readonly ILogger<MarkupProcessor> logger;
        private readonly IMapper mapper;
        private readonly IMarkupRepository markupRepository;

        public MarkupProcessor(
            ILogger<MarkupProcessor> logger,
            IMapper mapper,
            IMarkupRepository markupRepository)
        {
            this.logger = logger;
            this.mapper = mapper;
            this.markupRepository = markupRepository;
        }

        /// <summary>
        /// Returns the Id taken from the entity that InsertAsync hands back, so the key the store
        /// generates reaches the caller.
        /// </summary>
        public async Task<IResult<int>> Insert(MarkupVM markupVM)
        {
            try
            {
                var markup = mapper.Map<Markup>(markupVM);

                var result = await this.markupRepository.InsertAsync(markup);

                return Result<int>.Success(result.Id);
            }
            catch (Exception ex)
            {
                // The log text holds the exception message plus the full inner exception text when
                // there is one; the caller only receives the generic failure text below.
                var message = string.Concat("Insert failed: Exception: ", ex.Message, ex.InnerException != null ? $", Inner Exception: {ex.InnerException}" : string.Empty);

                this.logger.LogError(ex, message);

                return Result<int>.Fail("Failed to insert markup.");
            }
        }

        public async Task<IResult> Update(MarkupVM markupVM)
        {
            try
            {
                // The whole mapped entity is passed to UpdateAsync, so every mapped field,
                // including ones the view model left unset, is written as mapped.
                var markup = this.mapper.Map<Markup>(markupVM);

                await this.markupRepository.UpdateAsync(markup);

                return Result.Success();
            }
            catch (Exception ex)
            {
                var message = string.Concat("Update failed: Exception: ", ex.Message, ex.InnerException != null ? $", Inner Exception: {ex.InnerException}" : string.Empty);

                // As with Insert, details go only to the log and the returned failure carries a
                // fixed message.
                this.logger.LogError(ex, message);

                return Result<int>.Fail("Failed to update markup.");
            }
        }

        public async Task<IResult> Delete(int id)
        {
            try
            {
                // Deletes by primary key only; there is no check here of which active group the
                // rule belongs to.
                await this.markupRepository.DeleteAsync(id);

                return Result.Success();
            }
            catch (Exception ex)
            {
                var message = string.Concat("Delete failed: Exception: ", ex.Message, ex.InnerException != null ? $", Inner Exception: {ex.InnerException}" : string.Empty);

                this.logger.LogError(ex, message);

                return Result<int>.Fail("Failed to delete markup.");
            }
        }

        /// <summary>
        /// The query is deferred: EF Core runs it only when the caller enumerates it, so the passed
        /// context must stay alive until then, and errors raised during enumeration are not caught
        /// by this try block. AsNoTracking means edits to the returned view models are never saved
        /// through that context.
        /// </summary>
        public async Task<IQueryable<MarkupVM>> GetMarkups(ReportsDbContext context, int activeGroupId)
        {
            try
            {
                // SubClientName reads through the FkSubClient navigation inside the projection, so
                // the sub-client name is fetched in the same database query.
                return context.Markups.AsNoTracking()
                    .Include(m => m.FkSubClient)
                    .Where(m => m.FkActiveGroupId == activeGroupId)
                    .OrderBy(m => m.SortOrder)
                    .Select(m => new MarkupVM
                    {
                        MarkupId = m.Id,
                        Carrier = m.Carrier,
                        ServiceType = m.ServiceType,
                        PackageContainerType = m.PackageContainerType,
                        IntegrationType = m.IntegrationType,
                        AccountName = m.AccountName,
                        MarkupComparison = m.MarkupComparison,
                        Price = m.Price,
                        EndPrice = m.EndPrice,
                        MarkupType = m.MarkupType,
                        MarkupAmount = m.MarkupAmount,
                        SortOrder = m.SortOrder,
                        ActiveGroupId = m.FkActiveGroupId,
                        SubClientName = m.FkSubClient.Name,
                        UserCreateDateUtc = m.CreateDateUtc
                    });
            }
            catch (Exception ex)
            {
                var message = string.Concat("GetMarkups failed: Exception: ", ex.Message, ex.InnerException != null ? $", Inner Exception: {ex.InnerException}" : string.Empty);

                this.logger.LogError(ex, message);

                // On an exception while building the query, callers get null rather than an empty
                // query and must check for it.
                return null;
            }
        }

        /// <summary>
        /// Suggests the start price for a new Between rule so it begins just past the existing
        /// ranges with the same six keys.
        /// </summary>
        public async Task<IResult<decimal>> NextBetweenPrice(NextBetweenPriceRequest request)
        {
            var markups = await this.markupRepository.QueryAsync(m => m.FkActiveGroupId == request.ActiveGroupId
                && m.Carrier == request.Carrier && m.ServiceType == request.ServiceType
                && m.PackageContainerType == request.PackageContainerType
                && m.IntegrationType == request.IntegrationType && m.AccountName == request.AccountName
                && m.MarkupComparison == MarkupComparison.Between);

            // Uses the highest EndPrice among matching Between rules, or 0.00 when there are none.
            var maxEndPrice = markups?.OrderByDescending(m => m.EndPrice)?.FirstOrDefault()?.EndPrice ?? 0.00M;

            // Example: existing ranges ending at 5.00 and 15.00 give 15.01. Because ValidateMarkup
            // treats range endpoints as inclusive, 15.01 is the first start price it accepts here.
            // A highest end price of exactly 0.00 returns 0.00.
            return Result<decimal>.Success(maxEndPrice is 0.00M ? 0.00M : maxEndPrice + 0.01M);
        }

        public async Task<IResult<ValidateMarkupResponse>> ValidateMarkup(MarkupVM markupVM)
        {
            try
            {
                // An integration type requires an account name, because the account name is one of
                // the keys used to group rules below.
                if (markupVM.IntegrationType is not null && markupVM.AccountName.HasNoValue())
                {
                    return Result<ValidateMarkupResponse>.Success(new ValidateMarkupResponse
                    {
                        IsSuccessful = false,
                        Message = "An Account Name is required when Integration Type is selected"
                    });
                }

                // For Between rules Price is the range start, so the prompt reads "Enter Start
                // Price", and for every other comparison it reads "Enter Price". Later checks rely
                // on Price being non-null from here on.
                if (markupVM.Price == null)
                {
                    return Result<ValidateMarkupResponse>.Success(new ValidateMarkupResponse
                    {
                        IsSuccessful = false,
                        Message = $"Enter {(markupVM.MarkupComparison == MarkupComparison.Between ? "Start " : string.Empty)}Price"
                    });
                }

                if (markupVM.MarkupComparison == MarkupComparison.Between && markupVM.EndPrice == null)
                {
                    return Result<ValidateMarkupResponse>.Success(new ValidateMarkupResponse
                    {
                        IsSuccessful = false,
                        Message = "Enter End Price"
                    });
                }

                // The range must be strictly increasing: 5.00 to 5.00 is rejected along with any
                // reversed range.
                if (markupVM.MarkupComparison == MarkupComparison.Between
                    && markupVM.Price >= markupVM.EndPrice)
                {
                    return Result<ValidateMarkupResponse>.Success(new ValidateMarkupResponse
                    {
                        IsSuccessful = false,
                        Message = "Start Price must be less than End Price"
                    });
                }

                // The carrier comparison is an exact, case-sensitive string match.
                if (markupVM.MarkupType == MarkupType.USPSCommercial
                    && markupVM.Carrier != "USPS")
                {
                    return Result<ValidateMarkupResponse>.Success(new ValidateMarkupResponse
                    {
                        IsSuccessful = false,
                       Message = "Markup type USPS Commercial is only valid for USPS"
                    });
                }

                // Loads sibling rules with the same six keys and leaves out the rule's own id, so
                // an edited rule is never compared with its own saved row.
                var markups = await markupRepository.QueryAsync(m => m.FkActiveGroupId == markupVM.ActiveGroupId
                && m.Carrier == markupVM.Carrier && m.ServiceType == markupVM.ServiceType
                && m.PackageContainerType == markupVM.PackageContainerType
                && m.IntegrationType == markupVM.IntegrationType && m.AccountName == markupVM.AccountName
                && m.Id != markupVM.MarkupId);

                // All existing Between rules are treated as one span from the lowest start to the
                // highest end, gaps included. Example: ranges 1.00–5.00 and 10.00–15.00 form the
                // span 1.00–15.00, so a new range of 6.00–9.00 is rejected.
                var minBetweenPrice = markups?.Where(m => m.MarkupComparison == MarkupComparison.Between).OrderBy(m => m.Price).FirstOrDefault()?.Price;
                var maxBetweenEndPrice = minBetweenPrice is not null
                    ? markups?.Where(m => m.MarkupComparison == MarkupComparison.Between).OrderByDescending(m => m.EndPrice).FirstOrDefault()?.EndPrice
                    : null;

                // Rejects a new range when its start lies in the span, its end lies in the span,
                // or it encloses the whole span. Endpoints count as inside, so a new range cannot
                // start at 15.00 when the span ends at 15.00.
                if (minBetweenPrice is not null
                    && markupVM.MarkupComparison == MarkupComparison.Between
                    && ((markupVM.Price >= minBetweenPrice && markupVM.Price <= maxBetweenEndPrice)
                    || (markupVM.EndPrice >= minBetweenPrice && markupVM.EndPrice <= maxBetweenEndPrice)
                    || (markupVM.Price < minBetweenPrice && markupVM.EndPrice > maxBetweenEndPrice)))
                {
                    return Result<ValidateMarkupResponse>.Success(new ValidateMarkupResponse
                    {
                        IsSuccessful = false,
                        Message = "Start Price or End Price overlap existing rule"
                    });
                }

                // These flags record which open-ended rule kinds already exist among the siblings.
                var isLessThanExists = markups is not null && markups.Where(m => m.MarkupComparison == MarkupComparison.LessThan).Any();
                var isLessThanEqualExists = markups is not null && markups.Where(m => m.MarkupComparison == MarkupComparison.LessThanEqual).Any();
                var isGreaterThanExists = markups is not null && markups.Where(m => m.MarkupComparison == MarkupComparison.GreaterThan).Any();
                var isGreaterThanCompareToEqualsExists = markups is not null && markups.Where(m => m.MarkupComparison == MarkupComparison.GreaterThanEqual).Any();

                // Allows one lower-bound rule per key set: once a less-than or a
                // less-than-or-equal rule exists, neither kind can be added.
                if ((isLessThanExists || isLessThanEqualExists)
                    && (markupVM.MarkupComparison == MarkupComparison.LessThan || markupVM.MarkupComparison == MarkupComparison.LessThanEqual))
                {
                    return Result<ValidateMarkupResponse>.Success(new ValidateMarkupResponse
                    {
                        IsSuccessful = false,
                        Message = "Only one less than rule is allowed"
                    });
                }

                // Allows one upper-bound rule per key set: once a greater-than or a
                // greater-than-or-equal rule exists, neither kind can be added.
                if ((isGreaterThanExists || isGreaterThanCompareToEqualsExists)
                    && (markupVM.MarkupComparison == MarkupComparison.GreaterThan || markupVM.MarkupComparison == MarkupComparison.GreaterThanEqual))
                {
                    return Result<ValidateMarkupResponse>.Success(new ValidateMarkupResponse
                    {
                        IsSuccessful = false,
                        Message = "Only one greater than rule is allowed"
                    });
                }

                // A lower-bound rule must stay below the Between span. With a span starting at
                // 1.00, "<1.00" passes because it excludes 1.00, while "<=1.00" is rejected.
                if (minBetweenPrice is not null)
                {
                    if (markupVM.MarkupComparison == MarkupComparison.LessThan
                        && markupVM.Price > minBetweenPrice)
                    {
                        return Result<ValidateMarkupResponse>.Success(new ValidateMarkupResponse
                        {
                            IsSuccessful = false,
                            Message = "Price overlaps existing rule"
                        });
                    }

                    if (markupVM.MarkupComparison == MarkupComparison.LessThanEqual
                        && markupVM.Price >= minBetweenPrice)
                    {
                        return Result<ValidateMarkupResponse>.Success(new ValidateMarkupResponse
                        {
                            IsSuccessful = false,
                            Message = "Price overlaps existing rule"
                        });
                    }
                }

                // An upper-bound rule must stay above the Between span. With a span ending at
                // 15.00, ">15.00" passes, while ">=15.00" and anything lower are rejected.
                if (maxBetweenEndPrice is not null)
                {
                    if (markupVM.MarkupComparison == MarkupComparison.GreaterThanEqual
                        && markupVM.Price <= maxBetweenEndPrice)
                    {
                        return Result<ValidateMarkupResponse>.Success(new ValidateMarkupResponse
                        {
                            IsSuccessful = false,
                            Message = "Price overlaps existing rule"
                        });
                    }

                    if (markupVM.MarkupComparison == MarkupComparison.GreaterThan
                        && markupVM.Price < maxBetweenEndPrice)
                    {
                        return Result<ValidateMarkupResponse>.Success(new ValidateMarkupResponse
                        {
                            IsSuccessful = false,
                            Message = "Price overlaps existing rule"
                        });
                    }
                }

                // Only the first sibling of each kind is read, which matches the one-lower and
                // one-upper limit enforced above. The value is null when no sibling of that kind
                // exists.
                var minLessThanPriceNotParsed = markups?.Where(m => m.MarkupComparison == MarkupComparison.LessThan).FirstOrDefault()?.Price ?? null;
                var minLessThanEqualPriceNotParsed = markups?.Where(m => m.MarkupComparison == MarkupComparison.LessThanEqual).FirstOrDefault()?.Price ?? null;
                var greaterThanPriceNotParsed = markups?.Where(m => m.MarkupComparison == MarkupComparison.GreaterThan).FirstOrDefault()?.Price ?? null;
                var greaterThanEqualPriceNotParsed = markups?.Where(m => m.MarkupComparison == MarkupComparison.GreaterThanEqual).FirstOrDefault()?.Price ?? null;

                // A new range may not start inside an existing lower bound. With "<5.00" a start
                // of 5.00 passes, but with "<=5.00" the start must be above 5.00.
                if (markupVM.MarkupComparison == MarkupComparison.Between
                    && ((isLessThanExists && minLessThanPriceNotParsed > markupVM.Price)
                    || (isLessThanEqualExists && minLessThanEqualPriceNotParsed >= markupVM.Price)))
                {
                    return Result<ValidateMarkupResponse>.Success(new ValidateMarkupResponse
                    {
                        IsSuccessful = false,
                        Message = "Price overlaps existing rule"
                    });
                }

                // A new range may not end inside an existing upper bound. With ">20.00" an end of
                // 20.00 passes, but with ">=20.00" the end must be below 20.00.
                if (markupVM.MarkupComparison == MarkupComparison.Between
                    && ((isGreaterThanExists && greaterThanPriceNotParsed < markupVM.EndPrice)
                    || (isGreaterThanCompareToEqualsExists && greaterThanEqualPriceNotParsed <= markupVM.EndPrice)))
                {
                    return Result<ValidateMarkupResponse>.Success(new ValidateMarkupResponse
                    {
                        IsSuccessful = false,
                        Message = "Price overlaps existing rule"
                    });
                }

                // A new less-than rule must not cross an existing upper-bound rule. With ">10.00",
                // "<10.00" passes and "<10.01" is rejected. With ">=10.00", "<10.00" is rejected
                // as well.
                if (markupVM.MarkupComparison == MarkupComparison.LessThan)
                {
                    if ((greaterThanPriceNotParsed is not null && markupVM.Price > greaterThanPriceNotParsed)
                        || (greaterThanEqualPriceNotParsed is not null && markupVM.Price >= greaterThanEqualPriceNotParsed))
                    {
                        return Result<ValidateMarkupResponse>.Success(new ValidateMarkupResponse
                        {
                            IsSuccessful = false,
                            Message = "Price overlaps existing rule"
                        });
                    }
                }

                // A new greater-than rule must not cross an existing lower-bound rule. With
                // "<5.00", ">4.99" is rejected and ">5.00" passes. With "<=5.00", ">5.00" is also
                // rejected because the test uses <=.
                if (markupVM.MarkupComparison == MarkupComparison.GreaterThan
                    && ((minLessThanPriceNotParsed is not null && markupVM.Price < minLessThanPriceNotParsed)
                    || (minLessThanEqualPriceNotParsed is not null && markupVM.Price <= minLessThanEqualPriceNotParsed)))
                {
                    return Result<ValidateMarkupResponse>.Success(new ValidateMarkupResponse
                    {
                        IsSuccessful = false,
                        Message = "Price overlaps existing rule"
                    });
                }

                // Uses the same thresholds as the less-than case above, so "<=10.00" passes next
                // to an existing ">10.00".
                if (markupVM.MarkupComparison == MarkupComparison.LessThanEqual)
                {
                    if ((greaterThanPriceNotParsed is not null && markupVM.Price > greaterThanPriceNotParsed)
                        || (greaterThanEqualPriceNotParsed is not null && markupVM.Price >= greaterThanEqualPriceNotParsed))
                    {
                        return Result<ValidateMarkupResponse>.Success(new ValidateMarkupResponse
                        {
                            IsSuccessful = false,
                            Message = "Price overlaps existing rule"
                        });
                    }
                }

                // Uses the same thresholds as the greater-than case above, so ">=5.00" is rejected
                // next to an existing "<=5.00".
                if (markupVM.MarkupComparison == MarkupComparison.GreaterThanEqual
                    && ((minLessThanPriceNotParsed is not null && markupVM.Price < minLessThanPriceNotParsed)
                    || (minLessThanEqualPriceNotParsed is not null && markupVM.Price <= minLessThanEqualPriceNotParsed)))
                {
                    return Result<ValidateMarkupResponse>.Success(new ValidateMarkupResponse
                    {
                        IsSuccessful = false,
                        Message = "Price overlaps existing rule"
                    });
                }

                // Reached only when every check has passed; the empty message tells the caller
                // there is nothing to show.
                return await Task.FromResult(Result<ValidateMarkupResponse>.Success(new ValidateMarkupResponse
                {
                    IsSuccessful = true,
                    Message = string.Empty
                }));
            }
            catch (Exception ex)
            {
                // Exceptions here, such as a failing repository query, produce a Fail result,
                // which callers can tell apart from a rule that merely failed validation.
                var message = string.Concat("ValidateMarkup failed: Exception: ", ex.Message, ex.InnerException != null ? $", Inner Exception: {ex.InnerException}" : string.Empty);

                this.logger.LogError(ex, message);

                return await Task.FromResult(Result<ValidateMarkupResponse>.Fail("Failed to validate markup"));
            }
        }
    }
}
