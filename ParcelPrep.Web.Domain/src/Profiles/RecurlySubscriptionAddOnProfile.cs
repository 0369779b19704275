/*
 * Registers a two-way AutoMapper map between Recurly subscription add-on entities and their view
 * model, matched by member name.
 */
using AutoMapper;
using ParcelPrep.Reports.Data.Models;
using ParcelPrep.Web.Domain.Models;

namespace ParcelPrep.Web.Domain.Profiles;

public class RecurlySubscriptionAddOnProfile : Profile
{
    public RecurlySubscriptionAddOnProfile()
    {
        CreateMap<RecurlySubscriptionAddOn, RecurlySubscriptionAddOnVM>()
            .ReverseMap();
    }
}
