/*
 * AutoMapper profile that turns markup view models into database Markup records for inserts, maps
 * stored records back for reads, and seeds markup view models from active client groups. On the
 * way in, the ids are renamed to their foreign-key columns, SortOrder is derived from the
 * comparison kind, and IntegrationType is cleared when no account is named. The read direction
 * only renames the key. AutoMapper calls both private helpers each time it maps a view model to a
 * record.
 */
using AutoMapper;


namespace ParcelPrep.Web.Domain.Profiles
{
    public class MarkupProfile : Profile
    {
        public MarkupProfile()
        {
            //From Model to POCO for inserting db records
            CreateMap<Models.Markup.MarkupVM, Reports.Data.Models.Markup>()
                .ForMember(dst => dst.Id, opt => opt.MapFrom(src => src.MarkupId))
                .ForMember(dst => dst.FkSubClientId, opt => opt.MapFrom(src => src.SubClientId))
                .ForMember(dst => dst.FkActiveGroupId, opt => opt.MapFrom(src => src.ActiveGroupId))
                .ForMember(dst => dst.SortOrder, opt => opt.MapFrom(src => MapSortOrder(src)))
                .ForMember(dst => dst.IntegrationType, opt => opt.MapFrom(src => SetIntegrationType(src)));

            //From POCO to Model for selecting db records
            CreateMap<Reports.Data.Models.Markup, Models.Markup.MarkupVM>()
                .ForMember(dst => dst.MarkupId, opt => opt.MapFrom(src => src.Id));


            // client groups to markups
            CreateMap<Models.ActiveGroupVM, Models.Markup.MarkupVM>()
                .ForMember(dst => dst.ActiveGroupId, opt => opt.MapFrom(src => src.Id))
                .ForMember(dst => dst.SubClientName, opt => opt.MapFrom(src => src.SubclientName))
                .ForMember(dst => dst.SubClientId, opt => opt.MapFrom(src => src.FkSubClientId));

        }


        /// <summary>
        /// Ranks comparison kinds as GreaterThanWeight 0, GreaterThanWeightAndZone 1, Zone 2, Class
        /// 3 and Destination 4. Any other value also falls to 0 and ties with GreaterThanWeight.
        /// For example, a Class markup is stored with SortOrder 3.
        /// </summary>
        private int MapSortOrder(Models.Markup.MarkupVM markup)
        {
            return markup.MarkupComparison == DaldeZoCore.ParcelPrepExtensions.Models.Markup.MarkupComparison.GreaterThanWeight ? 0 :
                   markup.MarkupComparison == DaldeZoCore.ParcelPrepExtensions.Models.Markup.MarkupComparison.GreaterThanWeightAndZone ? 1 :
                   markup.MarkupComparison == DaldeZoCore.ParcelPrepExtensions.Models.Markup.MarkupComparison.Zone ? 2 :
                   markup.MarkupComparison == DaldeZoCore.ParcelPrepExtensions.Models.Markup.MarkupComparison.Class ? 3 :
                   markup.MarkupComparison == DaldeZoCore.ParcelPrepExtensions.Models.Markup.MarkupComparison.Destination ? 4 :
                   0;
        }
        /// <summary>
        /// Keeps the view model's integration type only when an account name is set. For example, a
        /// markup with IntegrationType filled but no account name per StringUtility.HasNoValue is
        /// stored with a null IntegrationType.
        /// </summary>
        private DaldeZoCore.ParcelPrepExtensions.Models.Integration.IntegrationType? SetIntegrationType(Models.Markup.MarkupVM markup)
        {
            if (DaldeZoCore.Common.Utilities.StringUtility.HasNoValue(markup.AccountName))
            {
                return null;
            }
            return markup.IntegrationType;
        }
    }
}
