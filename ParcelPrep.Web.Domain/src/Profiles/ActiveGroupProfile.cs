/*
 * Configures AutoMapper conversions from ActiveGroup entities to an editable view model and to a
 * grid row, converting UTC timestamps into the local time of the group's site. Both maps fall back
 * to the "CENTRAL" zone when no site is attached. The view model map is two-way through
 * ReverseMap, while the grid map is one-way and turns dates into display strings.
 */
using System;
using AutoMapper;
using ParcelPrep.Reports.Data.Models;
using ParcelPrep.Web.Domain.Models;
using DaldeZoCore.Common.Utilities;

namespace ParcelPrep.Web.Domain.Profiles
{
    public class ActiveGroupProfile : Profile
    {
        public ActiveGroupProfile()
        {
            CreateMap<ActiveGroup, ActiveGroupVM>()
                .ForPath(x => x.LocalStartDate, opt => opt.MapFrom(src => TimeZoneUtility.GetLocalTimeFromUTC(src.StartDateUtc, (src.FkSite != null) ? src.FkSite.TimeZone : "CENTRAL")))
                .ForMember(x => x.SubclientName, opt => opt.MapFrom(src => GetSubClientName(src)))
                .ReverseMap();

            // Dates render as "MM/dd/yyyy hh:mm tt" text on a 12-hour clock with an AM/PM marker.
            // A DateTime.MinValue create, publish or start date, or a null end date, renders as an
            // empty string instead of a converted placeholder. EndDateUTC stays a DateTime and
            // uses DateTime.MaxValue when there is no end, so open-ended groups carry the largest
            // possible date.
            CreateMap<ActiveGroup, ActiveGroupGridItem>()
                .ForMember(x => x.ActiveGroupId, opt => opt.MapFrom(x => x.Id))
                .ForMember(x => x.SiteName, opt => opt.MapFrom(x => x.FkSite != null ? x.FkSite.Description : string.Empty))
                .ForMember(x => x.SubClientName, opt => opt.MapFrom(x => x.FkSubClient != null ? x.FkSubClient.Description : string.Empty))
                .ForMember(x => x.ClientName, opt => opt.MapFrom(x => x.FkClientId != null ? x.FkClient.Description : string.Empty))
                .ForMember(x => x.LocalCreatedDate, opt => opt.MapFrom(x => x.CreateDateUtc == DateTime.MinValue ? string.Empty : TimeZoneUtility.GetLocalTimeFromUTC(x.CreateDateUtc, x.FkSite == null ? "CENTRAL" : x.FkSite.TimeZone).ToString("MM/dd/yyyy hh:mm tt")))
                .ForMember(x => x.LocalPublishedDate, opt => opt.MapFrom(x => x.PublishDateUtc == DateTime.MinValue ? string.Empty : TimeZoneUtility.GetLocalTimeFromUTC(x.PublishDateUtc, x.FkSite == null ? "CENTRAL" : x.FkSite.TimeZone).ToString("MM/dd/yyyy hh:mm tt")))
                .ForMember(x => x.LocalStartDate, opt => opt.MapFrom(x => x.StartDateUtc == DateTime.MinValue ? string.Empty : TimeZoneUtility.GetLocalTimeFromUTC(x.StartDateUtc, x.FkSite == null ? "CENTRAL" : x.FkSite.TimeZone).ToString("MM/dd/yyyy hh:mm tt")))
                .ForMember(x => x.LocalEndDate, opt => opt.MapFrom(x => x.EndDateUtc.HasValue == false ? string.Empty : TimeZoneUtility.GetLocalTimeFromUTC(x.EndDateUtc.Value, x.FkSite == null ? "CENTRAL" : x.FkSite.TimeZone).ToString("MM/dd/yyyy hh:mm tt")))
                .ForMember(x => x.EndDateUTC, opt => opt.MapFrom(x => x.EndDateUtc.HasValue == false ? DateTime.MaxValue : x.EndDateUtc.Value));
        }


        /// <summary>
        /// Returns the subclient's Name, or an empty string when no subclient is loaded; the grid
        /// map shows the subclient's Description instead.
        /// </summary>
        private string? GetSubClientName(ActiveGroup group)
        {
            return group.FkSubClient?.Name ?? string.Empty;
        }
    }
}
