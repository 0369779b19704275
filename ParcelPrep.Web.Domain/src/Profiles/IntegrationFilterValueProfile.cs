/*
 * Maps integration filter values to and from view models.
 */
using AutoMapper;
using ParcelPrep.Reports.Data.Models;
using ParcelPrep.Web.Domain.Models.IntegrationConfiguration;

namespace ParcelPrep.Web.Domain.Profiles
{
	public class IntegrationFilterValueProfile : Profile
	{
		public IntegrationFilterValueProfile()
		{
			// Exposes FkIntegrationFilterId as IntegrationFilterId; the map below restores it so a
			// value mapped back keeps its parent filter id.
			CreateMap<IntegrationFilterValue, IntegrationFilterValueVM>()
				.ForMember(dst => dst.IntegrationFilterId, opt => opt.MapFrom(src => src.FkIntegrationFilterId));
			CreateMap<IntegrationFilterValueVM, IntegrationFilterValue>()
				.ForMember(dst => dst.FkIntegrationFilterId, opt => opt.MapFrom(src => src.IntegrationFilterId));
		}
	}
}
