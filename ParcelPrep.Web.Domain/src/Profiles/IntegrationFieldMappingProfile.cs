/*
 * Maps integration field mapping entities to view models and back, relying only on matching member
 * names.
 */
using AutoMapper;
using ParcelPrep.Reports.Data.Models;
using ParcelPrep.Web.Domain.Models.IntegrationConfiguration;

namespace ParcelPrep.Web.Domain.Profiles
{
	public class IntegrationFieldMappingProfile : Profile
	{
		public IntegrationFieldMappingProfile()
		{
			CreateMap<IntegrationFieldMapping, IntegrationFieldMappingVM>();
			CreateMap<IntegrationFieldMappingVM, IntegrationFieldMapping>();
		}
	}
}
