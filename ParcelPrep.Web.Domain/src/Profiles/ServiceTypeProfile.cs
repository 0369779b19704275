/*
 * Registers a two-way AutoMapper map between ServiceType and ServiceTypeVM, matched by member
 * name.
 */
using AutoMapper;
using ParcelPrep.Reports.Data.Models;
using ParcelPrep.Web.Domain.Models;

namespace ParcelPrep.Web.Domain.Profiles;

public class ServiceTypeProfile : Profile
{
    public ServiceTypeProfile()
    {
        CreateMap<ServiceType, ServiceTypeVM>()
            .ReverseMap();
    }
}
