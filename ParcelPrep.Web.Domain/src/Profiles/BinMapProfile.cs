/*
 * Registers a two-way AutoMapper map between BinMap and BinMapVM that relies only on matching
 * member names.
 */
using AutoMapper;
using ParcelPrep.Reports.Data.Models;
using ParcelPrep.Web.Domain.Models;

namespace ParcelPrep.Web.Domain.Profiles
{
    public class BinMapProfile : Profile
    {
        public BinMapProfile()
        {
            CreateMap<BinMap, BinMapVM>()
                .ReverseMap();
        }
    }
}
