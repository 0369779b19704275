/*
 * Maps Bin to BinVM and back by matching member names.
 */
using AutoMapper;
using ParcelPrep.Reports.Data.Models;
using ParcelPrep.Web.Domain.Models;

namespace ParcelPrep.Web.Domain.Profiles
{
    public class BinProfile : Profile
    {
        public BinProfile()
        {
            // When mapping back, DropShipSiteCsz joins city, state and zip with single spaces,
            // e.g. "Austin TX 78701".
            CreateMap<Bin, BinVM>()
                .ReverseMap()
                .ForPath(x=>x.DropShipSiteCsz, opt => opt.MapFrom(x=>x.DropShipSiteCity + " " + x.DropShipSiteState + " " + x.DropShipSiteZip));
        }
    }
}
