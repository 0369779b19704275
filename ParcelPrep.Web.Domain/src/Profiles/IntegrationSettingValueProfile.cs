/*
 * Maps integration setting values to and from view models.
 */
using AutoMapper;
using ParcelPrep.Reports.Data.Models;
using ParcelPrep.Web.Domain.Models.IntegrationConfiguration;

namespace ParcelPrep.Web.Domain.Profiles
{
	public class IntegrationSettingValueProfile : Profile
	{
		public IntegrationSettingValueProfile()
		{
			// Exposes FkIntegrationSettingId as IntegrationSettingId; the map below restores it so
			// a value mapped back keeps its parent setting id.
			CreateMap<IntegrationSettingValue, IntegrationSettingValueVM>()
				.ForMember(dst => dst.IntegrationSettingId, opt => opt.MapFrom(src => src.FkIntegrationSettingId));
			CreateMap<IntegrationSettingValueVM, IntegrationSettingValue>()
				.ForMember(dst => dst.FkIntegrationSettingId, opt => opt.MapFrom(src => src.IntegrationSettingId));
		}
	}
}
