/*
 * Defines an AutoMapper profile that maps PackageContainerType to PackageContainerTypeVM and back.
 */
using AutoMapper;
using ParcelPrep.Reports.Data.Models;
using ParcelPrep.Web.Domain.Models;

namespace ParcelPrep.Web.Domain.Profiles;

public class PackageContainerTypeProfile : Profile
{
    public PackageContainerTypeProfile()
    {
        // ReverseMap also registers the view-model-to-entity direction, matching members by name.
        CreateMap<PackageContainerType, PackageContainerTypeVM>()
            .ReverseMap();
    }
}
