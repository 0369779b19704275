/*
 * Maps AutoTransactionSetting to its view model and back, turning a zero Threshold or Amount into
 * null on the way out so the view shows the value as unset.
 */
using AutoMapper;
using ParcelPrep.Reports.Data.Models;
using ParcelPrep.Web.Domain.Models.Financials;

namespace ParcelPrep.Web.Domain.Profiles
{
    public class AutoTransactionSettingVMProfile : Profile
    {
        public AutoTransactionSettingVMProfile()
        {
            CreateMap<AutoTransactionSetting, AutoTransactionSettingVM>()
                .ForMember(atsvm => atsvm.Threshold, opt => opt.MapFrom(ats => nullIfZero(ats.Threshold)))
                .ForMember(atsvm => atsvm.Amount, opt => opt.MapFrom(ats => nullIfZero(ats.Amount)))
                .ReverseMap();
        }


        /// <summary>
        /// Only zero becomes null, while null and non-zero values pass through unchanged, e.g. 0m
        /// gives null and 5.25m gives 5.25m.
        /// </summary>
        private decimal? nullIfZero(decimal? value)
        {
            return value == 0 ? null : value;
        }
    }
}
