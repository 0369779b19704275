/*
 * Maps integration settings to view models and back; all members match by name since no member
 * rules are set.
 */
using AutoMapper;
using ParcelPrep.Reports.Data.Models;
using ParcelPrep.Web.Domain.Models.IntegrationConfiguration;

namespace ParcelPrep.Web.Domain.Profiles
{
	public class IntegrationSettingProfile : Profile
	{
		public IntegrationSettingProfile()
		{
			CreateMap<IntegrationSetting, IntegrationSettingVM>();
			CreateMap<IntegrationSettingVM, IntegrationSetting>();
		}
	}
}
