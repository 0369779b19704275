/*
 * Maps container report entities to the web search and summary view models with AutoMapper;
 * members not configured here match by name, and the search maps also get reverse maps back to the
 * entities.
 */
using AutoMapper;
using ParcelPrep.Reports.Data.Models;
using ParcelPrep.Web.Shared.Models;

namespace ParcelPrep.Web.Domain.Profiles;

public class ContainerProfile : Profile
{
	public ContainerProfile()
	{
		// Packages, events and drop-ship site fields are read through the Fk navigation members,
		// so FkBin must be loaded for the site values to carry data.
		CreateMap<Container, ContainerSearchResultVM>()
			.ForMember(x => x.Packages, opt => opt.MapFrom(x => x.FkPackages))
			.ForMember(x => x.Events, opt => opt.MapFrom(x => x.FkTrackContainers))
			.ForMember(x => x.DropShipSiteCSZ, opt => opt.MapFrom(x => x.FkBin.DropShipSiteCsz))
			.ForMember(x => x.DropShipSiteDescription, opt => opt.MapFrom(x => x.FkBin.DropShipSiteDescription))
			.ForMember(x => x.DropShipSiteKey, opt => opt.MapFrom(x => x.FkBin.DropShipSiteKey))
			.ForMember(x => x.DestinationType, opt => opt.MapFrom(x => x.FkBin.DestinationType))
			.ReverseMap();
		CreateMap<TrackContainer, ContainerSearchEventVM>()
			.ForMember(x => x.EventType, opt => opt.MapFrom(x => x.EventCode))
			.ReverseMap();
		CreateMap<Package, ContainerSearchPackagesVM>()
			.ReverseMap();

		CreateMap<Container, ParcelPrep.Web.Domain.Models.ContainerSummaryVM>()
			.ForMember(cs => cs.BinCode, opt => opt.MapFrom(c => c.FkBin.BinCode));
		CreateMap<ContainerEvent, ParcelPrep.Web.Domain.Models.ContainerEventSummaryVM>();


	}
}
