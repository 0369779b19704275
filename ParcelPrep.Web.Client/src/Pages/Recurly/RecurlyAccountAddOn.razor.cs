/*
 * Form that links a sub-client to Recurly subscription add-ons. A typeahead searches Recurly
 * accounts by email, and selecting one loads that account's add-ons into RecurlyAddOns, which
 * every combo box lists. The public SetSubClientId stores the sub-client id and pre-fills the form
 * entries from the add-ons already saved for it. On submit, entries with no chosen add-on are
 * removed and the rest are stamped with ids and sent to the server. On success a toast is shown
 * and the cascaded dialog is closed. FkSubClientId stays 0 until SetSubClientId runs, and submit
 * uses whatever value it holds.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using DevExpress.Blazor;
using ParcelPrep.Web.Domain.Models;
using DaldeZoCore.RecurlyExtensions.Models;
using DaldeZoCore.Common.Models;

namespace ParcelPrep.Web.Client.Pages.Recurly
{
    using ParcelPrep.Web.Client.Internal;
    using ParcelPrep.Web.Client.Managers;
    using ParcelPrep.Web.Domain.Models;
    using ParcelPrep.Web.Shared;
    using global::Blazored.Typeahead;
    using Microsoft.AspNetCore.Authorization;
    using Microsoft.AspNetCore.Components;
    using Microsoft.AspNetCore.Components.Forms;
    using Microsoft.AspNetCore.Components.Rendering;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading.Tasks;
    [Route("/testpage")]
    public class RecurlyAccountAddOnLookup : ComponentBase
    {
        /// <summary>
        /// Supplied by an enclosing CascadingValue&lt;DialogBase&gt;; without one it is null when
        /// SubmitForm tries to close it.
        /// </summary>
        [CascadingParameter] private Core.DialogBase Dialog { get; set; }

        [Inject] private RecurlySubscriptionAddOnClient recurlySubscriptionAddOnClient { get; set; }
        [Inject] private ToastService toastService { get; set; }
        [Inject] private SessionStorageAccessor _sessionStorageAccessor { get; set; }
        [Inject] private IAuthorizationService _authorizationService { get; set; }
        [Inject] private IAuthenticationManager _authenticationManager { get; set; }

        /// <summary>
        /// Each entry in form.AddOns renders as one label and combo box, and SetSubClientId finds
        /// entries by Type.
        /// </summary>
        public RecurlyAddOnForm form = new RecurlyAddOnForm();
        private List<RecurlyAddOn> RecurlyAddOns = new List<RecurlyAddOn>();
        private int FkSubClientId;
        /// <summary>
        /// The account chosen in the typeahead, or null, and bound as the typeahead's Value.
        /// </summary>
        private RecurlyAccount AddOns;
        /// <summary>
        /// Typeahead search callback. It only returns the matching accounts; the combo boxes list
        /// the add-ons of the account the user selects.
        /// </summary>
        private async Task<IEnumerable<RecurlyAccount>> SearchAccount(string searchText)
        {
            // The typed text is sent as an email lookup, and the typeahead shows whatever Data
            // holds.
            var response = await recurlySubscriptionAddOnClient.GetRecurlyAccountByEmail(searchText);
            {
                if (response.Succeeded)
                {
                    // A null Data is returned to the typeahead as the result set.
                }
            }

            return response.Data; 
        }

        private async Task SelectAccount(RecurlyAccount account)
        {
            // Stored even when null, but RecurlyAddOns is reloaded only for a non-null account, so
            // clearing the selection keeps the previous add-on list.
            AddOns = account;
            if (account != null)
            {
                var res = await recurlySubscriptionAddOnClient.GetRecurlyAccountSubscriptions(account.RecurlyAccountId);
                RecurlyAddOns = res.Data;
            }
        }


        private async Task SubmitForm()
        {
            // Removes from form.AddOns itself, so unselected entries also disappear from the form,
            // and the loop below always finds a non-null RecurlyAddOn.
            form.AddOns.RemoveAll(x => x.RecurlyAddOn == null);

            foreach (var addOns in form.AddOns)
            {
                // The ids come from the chosen add-on: one with Id A and RecurlySubscriptionId S
                // makes this entry AddOnId A and SubscriptionId S.
                addOns.AddOnId = addOns.RecurlyAddOn.Id;
                addOns.SubscriptionId = addOns.RecurlyAddOn.RecurlySubscriptionId;
                addOns.FkSubClientId = FkSubClientId;
            }
            var result = await recurlySubscriptionAddOnClient.AddRecurlySubscriptionAddOns(form.AddOns);
            // On failure nothing is shown and the dialog stays open.
            if (result.Succeeded)
            {
                toastService.ShowSuccess("Recurly AddOn's have been updated");
                await Dialog.CloseModal();
            }
        }

        public async Task SetSubClientId(int subClientId)
        {
            FkSubClientId = subClientId;
            var response = await recurlySubscriptionAddOnClient.GetRecurlySubscriptionAddOnsForSubClient(FkSubClientId);
            if (response.Succeeded)
            {
                if (response.Data.Count > 0)
                {
                    // Fetched once using the first saved entry's AccountId, and that one account's
                    // add-ons are used to resolve every saved entry.
                    var recurlyAccount =await recurlySubscriptionAddOnClient.GetRecurlyAccountSubscriptions(response.Data.FirstOrDefault().AccountId);
                    for (int i = 0; i < response.Data.Count; i++)
                    {
                        if (recurlyAccount.Succeeded)
                        {
                            RecurlyAddOns = recurlyAccount.Data;

                            // Matches form entries by Type. If no entry has that Type, IndexOf
                            // returns -1 and the indexer below throws ArgumentOutOfRangeException.
                            var service = form.AddOns.FirstOrDefault(x => x.Type == response.Data[i].Type);
                            var index = form.AddOns.IndexOf(service);
                            // Takes the first saved entry of that Type. With two saved entries of
                            // one Type, both passes write the first one's values into the same
                            // form entry.
                            var recurlyInfo = response.Data.FirstOrDefault(x => x.Type == response.Data[i].Type);
                            // Null when the account has no add-on with that id, and the combo then
                            // shows its NullText.
                            form.AddOns[index].RecurlyAddOn = RecurlyAddOns.FirstOrDefault(x => x.Id == recurlyInfo.AddOnId);
                            form.AddOns[index].SubscriptionId = recurlyInfo.SubscriptionId;
                            form.AddOns[index].AddOnId = recurlyInfo.AddOnId;
                            form.AddOns[index].FkSubClientId = subClientId;
                            // A typeahead selection takes precedence; otherwise the first saved
                            // entry's account is used.
                            form.AddOns[index].AccountId = AddOns == null ? response.Data.FirstOrDefault().AccountId : AddOns.RecurlyAccountId;
                            StateHasChanged();
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Only stamps the selected account's id on the entry; the chosen add-on itself is stored
        /// by the combo's ValueChanged handler.
        /// </summary>
        private async Task ChooseItem(RecurlyAddOn service, RecurlySubscriptionAddOnVM addOn)
        {
            if (AddOns != null)
            {
                addOn.AccountId = AddOns.RecurlyAccountId;
            }
        }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<EditForm>(0);
            builder.AddAttribute(1, "Model", form);
            // OnSubmit runs SubmitForm on every submit, with no validation gate before it.
            builder.AddAttribute(2, "OnSubmit", EventCallback.Factory.Create<EditContext>(this, SubmitForm));
            // The EditContext is not used, and the content is built by BuildFormContent.
            builder.AddAttribute(3, "ChildContent", (RenderFragment<EditContext>)(context => new RenderFragment(BuildFormContent)));
            builder.CloseComponent();
        }

        private void BuildFormContent(RenderTreeBuilder builder)
        {
            builder.AddMarkupContent(4, "<label>Recurly Account</label>\r\n    ");
            builder.OpenComponent<BlazoredTypeahead<RecurlyAccount, RecurlyAccount>>(5);
            builder.AddAttribute(6, "Placeholder", "Recurly Account Email");
            builder.AddAttribute(7, "SearchMethod", new Func<string, Task<IEnumerable<RecurlyAccount>>>(SearchAccount));
            builder.AddAttribute(8, "Value", AddOns);
            // The selected account is stored here and its add-ons are loaded for the combo boxes.
            builder.AddAttribute(9, "ValueChanged", EventCallback.Factory.Create<RecurlyAccount>(this, new Func<RecurlyAccount, Task>(SelectAccount)));
            builder.AddAttribute(10, "ValueExpression", (Expression<Func<RecurlyAccount>>)(() => AddOns));
            builder.AddAttribute(11, "SelectedTemplate", (RenderFragment<RecurlyAccount>)(typeAhead => selected =>
            {
                selected.AddContent(12, typeAhead.Email);
                selected.AddContent(13, " (");
                selected.AddContent(14, typeAhead.Code);
                selected.AddMarkupContent(15, ")\r\n        ");
            }));
            builder.AddAttribute(16, "ResultTemplate", (RenderFragment<RecurlyAccount>)(typeAhead => result =>
            {
                result.AddContent(17, typeAhead.Email);
                result.AddMarkupContent(18, "\r\n            <br>\r\n            ");
                result.AddContent(19, typeAhead.Name);
                result.AddContent(20, " (");
                result.AddContent(21, typeAhead.Code);
                result.AddMarkupContent(22, ")\r\n            <br>\r\n            ");
                result.AddContent(23, typeAhead.RecurlyAccountId);
            }));
            builder.AddAttribute(24, "NotFoundTemplate", (RenderFragment<string>)(typeAhead => notFound =>
            {
                notFound.AddMarkupContent(25, "\r\n            Sorry, there weren't any search results.\r\n        ");
            }));
            builder.CloseComponent();
            builder.AddMarkupContent(26, "\r\n    <br>\r\n    <br>");

            // Every combo lists the same RecurlyAddOns, and each lambda captures its own item
            // because the foreach variable is per iteration.
            foreach (var item in form.AddOns)
            {
                builder.OpenElement(27, "label");
                builder.AddContent(28, item.Description);
                builder.CloseElement();
                builder.AddMarkupContent(29, "\r\n        ");
                builder.OpenComponent<DxComboBox<RecurlyAddOn, RecurlyAddOn>>(30);
                builder.AddAttribute(31, "CssClass", "mb-3");
                builder.AddAttribute(32, "NullText", "Select Add On");
                builder.AddAttribute(33, "Data", RecurlyAddOns);
                builder.AddAttribute(34, "FilteringMode", DataGridFilteringMode.Contains);
                builder.AddAttribute(35, "ClearButtonDisplayMode", DataEditorClearButtonDisplayMode.Auto);
                builder.AddAttribute(36, "AllowUserInput", false);
                builder.AddAttribute(37, "SelectedItemChanged", EventCallback.Factory.Create<RecurlyAddOn>(this, service => ChooseItem(service, item)));
                builder.AddAttribute(38, "Value", item.RecurlyAddOn);
                // Writes the selection straight into the form entry that SubmitForm later reads.
                builder.AddAttribute(39, "ValueChanged", EventCallback.Factory.Create<RecurlyAddOn>(this, new Action<RecurlyAddOn>(addOn => { item.RecurlyAddOn = addOn; })));
                builder.AddAttribute(40, "ValueExpression", (Expression<Func<RecurlyAddOn>>)(() => item.RecurlyAddOn));
                builder.AddAttribute(41, "EditBoxDisplayTemplate", (RenderFragment<RecurlyAddOn>)(serviceDropDown => editBox =>
                {
                    // Renders the name and id only for a non-null value, so an empty selection
                    // renders no content here.
                    if (serviceDropDown != null)
                    {
                        editBox.OpenElement(42, "div");
                        editBox.AddAttribute(43, "class", "flex-grow-1 align-self-center");
                        editBox.AddContent(44, serviceDropDown.Name);
                        editBox.AddMarkupContent(45, "\r\n                        <br>\r\n                        ");
                        editBox.AddContent(46, serviceDropDown.Id);
                        editBox.CloseElement();
                    }
                }));
                builder.AddAttribute(47, "ItemTemplate", (RenderFragment<RecurlyAddOn>)(serviceDropDown => listItem =>
                {
                    listItem.OpenElement(48, "div");
                    listItem.AddAttribute(49, "class", "d-flex justify-content-center align-items-baseline p-2");
                    listItem.OpenElement(50, "div");
                    listItem.AddAttribute(51, "class", "flex-grow-1");
                    listItem.AddContent(52, serviceDropDown.Name);
                    listItem.AddMarkupContent(53, "\r\n                        <br>\r\n                        ");
                    listItem.AddContent(54, serviceDropDown.Id);
                    listItem.CloseElement();
                    listItem.CloseElement();
                }));
                builder.CloseComponent();
            }

            // Submitting this button triggers the EditForm's OnSubmit, which runs SubmitForm.
            builder.AddMarkupContent(55, "<button class=\"btn btn-primary\" type=\"submit\"><span class=\"oi oi-check\"></span> Submit</button>");
        }
    }
}
