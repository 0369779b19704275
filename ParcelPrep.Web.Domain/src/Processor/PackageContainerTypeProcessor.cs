/*
 * Loads the enabled package container types and maps them to view models. From that list it builds
 * a type-to-description lookup and a list of types. It also fills display properties on arbitrary
 * objects through reflection. GetPackageContainerTypes is the single source for the other methods,
 * which fall back to empty collections when it does not succeed. UpdatePackageContainerTypeDisplay
 * picks a property-name pair from the first item's runtime type. It builds the lookup once per
 * instance and caches it in _packageContainerTypeLookup, then writes a description onto each item.
 */
using AutoMapper;
using Microsoft.Extensions.Logging;
using ParcelPrep.Reports.Data.Interfaces;
using ParcelPrep.Web.Domain.Interfaces;
using ParcelPrep.Web.Domain.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using DaldeZoCore.Common.Models;

namespace ParcelPrep.Web.Domain.Processor;

public class PackageContainerTypeProcessor : IPackageContainerTypeProcessor
{
    private readonly ILogger<PackageContainerTypeProcessor> logger;
    private readonly IMapper mapper;

    private readonly IPackageContainerTypeRepository packageContainerTypeRepository;
    /// <summary>
    /// Stays null until the first display update that finds a matching property pair; after that it
    /// is reused for the life of this instance and never reloaded.
    /// </summary>
    private Dictionary<string, string> _packageContainerTypeLookup;
    public PackageContainerTypeProcessor(ILogger<PackageContainerTypeProcessor> logger, IMapper mapper, IPackageContainerTypeRepository packageContainerTypeRepository)
    {
        this.logger = logger;
        this.mapper = mapper;
        this.packageContainerTypeRepository = packageContainerTypeRepository;
    }

    public async Task<IResult<IEnumerable<PackageContainerTypeVM>>> GetPackageContainerTypes()
    {
        try
        {
            // Each repository entity is mapped to a view model by AutoMapper, and any repository
            // or mapping exception lands in the catch below.
            var packageContainerList = (await packageContainerTypeRepository
                                        .GetEnabledPackageContainerTypes())
                                        .Select(pct => mapper.Map<PackageContainerTypeVM>(pct))
                                                    .ToList() ?? new List<PackageContainerTypeVM>();

            return Result<IEnumerable<PackageContainerTypeVM>>.Success(packageContainerList);
        }
        catch (Exception ex)
        {
            logger.LogError(ex.Message);
            return Result<IEnumerable<PackageContainerTypeVM>>.Fail();
        }
    }

    public async Task<IResult<Dictionary<string, string>>> GetPackageContainerTypeLookup()
    {
        // Starts empty, so a call that does not succeed still returns Success with an empty
        // dictionary; only an exception thrown here gives Fail.
        Dictionary<string, string> result = new Dictionary<string, string>();
        try
        {
            var res = await this.GetPackageContainerTypes();
            if (res.Succeeded)
            {
                // When one Type has several Descriptions, the first Description is kept.
                result = res.Data.GroupBy(pct => pct.Type).ToDictionary(g => g.Key, g => g.First().Description);
            }
        }
        catch (Exception ex)
        {
            logger.LogError(ex.Message);
            return Result<Dictionary<string, string>>.Fail();
        }

        return Result<Dictionary<string, string>>.Success(result);
    }

    public async Task<IResult<List<string>>> GetPackageContainerTypeList()
    {
        List<string> result = new List<string>();
        try
        {
            var res = await this.GetPackageContainerTypes();
            if (res.Succeeded)
            {
                // Distinct works on whole (Type, Description) pairs, so a Type listed with two
                // different descriptions stays twice. For example, ("BOX","A") and ("BOX","B")
                // give ["BOX","BOX"].
                result = res.Data
                            .Select(pct => new
                            {
                                Type = pct.Type,
                                Description = pct.Description
                            })
                            .Distinct()
                            .Select(pct => pct.Type)
                            .ToList() ?? new List<string>();
            }
        }
        catch (Exception ex)
        {
            logger.LogError(ex.Message);
            return Result<List<string>>.Fail();
        }
        return Result<List<string>>.Success(result);
    }

    public async Task UpdatePackageContainerTypeDisplay<T>(IEnumerable<T> values)
    {
        string packageContainerTypeProperty = string.Empty, packageContainerTypeDisplayProperty = string.Empty;
        // Property names come only from the first item's runtime type. Null or empty values, or a
        // null first item, give an empty array and end at the return below.
        var props = values?.FirstOrDefault()?.GetType()?.GetProperties() ?? new System.Reflection.PropertyInfo[] { };

        // The PackageContainerType pair is checked first, so a type that has both pairs uses that
        // one.
        if (props.Any(p => p.Name == "PackageContainerType" && props.Any(c => c.Name == "PackageContainerTypeDisplay")))
        {
            packageContainerTypeProperty = "PackageContainerType";
            packageContainerTypeDisplayProperty = "PackageContainerTypeDisplay";
        }
        else if (props.Any(p => p.Name == "ContainerType" && props.Any(c => c.Name == "ContainerTypeDisplay")))
        {
            packageContainerTypeProperty = "ContainerType";
            packageContainerTypeDisplayProperty = "ContainerTypeDisplay";
        }
        else
        {
            return;
        }


        if(_packageContainerTypeLookup is null)
        {
            var packageContainerTypeList = await this.GetPackageContainerTypeLookup();
            // If the lookup call fails its Data may be absent, and an empty lookup is used instead.
            _packageContainerTypeLookup = packageContainerTypeList.Data ?? new Dictionary<string, string>();
        }

        foreach (var val in values)
        {
            // Each item looks up the property by name again. A missing property or a null value
            // yields an empty-string key, which keeps TryGetValue from getting a null key.
            var type = val?.GetType()?.GetProperty(packageContainerTypeProperty)?.GetValue(val, null)?.ToString() ?? string.Empty;
            _packageContainerTypeLookup.TryGetValue(type, out var packageContainerTypeDisplay);
            // When a type is not in the lookup, TryGetValue leaves the display null, and that null
            // is written over any earlier value.
            val?.GetType()?.GetProperty(packageContainerTypeDisplayProperty)?.SetValue(val, packageContainerTypeDisplay);
        }

    }
}
