using ParcelPrep.Web.Domain.Models;
using ParcelPrep.Web.Shared;

namespace ParcelPrep.Web.Client.Pages.Recurly
{
    /// <summary>
    /// The add-on links edited in RecurlyAccountAddOnLookup: one entry for each carrier whose
    /// postage is billed through a subscription add-on, typed by the carrier's code.
    /// </summary>
    public class RecurlyAddOnForm
    {
        public List<RecurlySubscriptionAddOnVM> AddOns { get; set; }

        public RecurlyAddOnForm()
        {
            this.AddOns = DisplayModelUtility.GetCarriers(false)
                .Select(carrier => new RecurlySubscriptionAddOnVM { Type = carrier.Value, Description = carrier.Text + " Postage" })
                .ToList();
        }
    }
}
