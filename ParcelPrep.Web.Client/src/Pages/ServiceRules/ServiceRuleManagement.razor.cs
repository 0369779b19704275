/*
 * Renders the admin page for one service rule group, chosen by the route Id, where users add,
 * edit, view and delete the group's rules and publish the group. Initialization fetches the group
 * and, only when that succeeds, its rules. Rendering then shows a read-only table for a published
 * group, or an editable card with Add and Publish buttons. Four dialog components are rendered on
 * every pass and their instances are captured into fields, so buttons and row actions can open
 * them and pass rule data to the forms inside. Submit handlers are attached to three of those
 * dialogs after the first render; they reload the rules or navigate away.
 */
using BlazorTable;
using Blazored.Typeahead;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;
using ParcelPrep.Web.Client.Managers;
using ParcelPrep.Web.Shared;
using ParcelPrep.Web.Domain.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Net.Http.Headers;
using System.Threading.Tasks;
using DaldeZoCore.Common.Models;
using ParcelPrep.Web.Client.Pages.Core;

namespace ParcelPrep.Web.Client.Pages.ServiceRules
{
    /// <summary>
    /// Only users in the System Administrator role may open this page. The route constraint accepts
    /// only an integer Id, which names the group to load and becomes the owner group of any rule
    /// added here.
    /// </summary>
    [Authorize(Roles = "System Administrator")]
    [Route("/service/management/{Id:int}")]
    public class ServiceRuleManagement : ComponentBase
    {
        [Parameter]
        public int Id { get; set; }

        [Inject]
        protected ActiveGroupClient _activeGroupClient { get; set; }
        [Inject]
        protected ServiceRuleClient _serviceRulesClient { get; set; }

        [Inject]
        protected NavigationManager _navigationManager { get; set; }

        [Inject]
        private SessionStorageAccessor _sessionStorageAccessor { get; set; }
        [Inject]
        private IAuthorizationService _authorizationService { get; set; }
        [Inject]
        private IAuthenticationManager _authenticationManager { get; set; }

        /// <summary>
        /// Placeholder instances keep these fields non-null before the first render. Each is
        /// replaced by the component instance captured in BuildRenderTree, and OnAfterRender
        /// attaches its handlers to those captured instances.
        /// </summary>
        private DialogBase _activeGroupDialog = new DialogBase();
        private DialogBase _serviceAddOrUpdateDialog = new DialogBase();
        private DialogBase _serviceViewDialog = new DialogBase();
        private DialogBase _confirmRuleDeletion = new DialogBase();

        /// <summary>
        /// Also replaced by the reference captures inside the dialog contents, so EditRule, AddRow
        /// and ViewRule talk to the rendered forms.
        /// </summary>
        private ServiceRuleAddOrUpdate _serviceRuleAddOrUpdateForm = new ServiceRuleAddOrUpdate();
        private ServiceRuleView _serviceRuleView = new ServiceRuleView();
        /// <summary>
        /// Holds the Id of the rule awaiting delete confirmation. DeleteRule sets it and
        /// CompleteModalDelete reads it, so only one pending deletion is tracked at a time.
        /// </summary>
        private int currentRuleId;

        /// <summary>
        /// Stays null until the rules load; while it is null the page shows only the heading, the
        /// Back link and the hidden dialogs.
        /// </summary>
        private List<ServiceRuleVM> _serviceRules;
        private ActiveGroupVM _currentActiveGroup;

        /// <summary>
        /// OnInitializedAsync event.
        /// </summary>
        /// <returns> page rendering task </returns>
        protected override async Task OnInitializedAsync()
        {
            Result<ActiveGroupVM> result = await _activeGroupClient.GetActiveGroupById(this.Id);
            // If the group lookup fails, LoadServiceRules is never called, so _serviceRules stays
            // null and no table is rendered.
            if (result.Succeeded)
            {
                _currentActiveGroup = result.Data;
                await LoadServiceRules();
            }
        }

        protected override void OnAfterRender(bool firstRender)
        {
            // Subscribing only on the first render attaches each handler once. By this point the
            // reference captures have replaced the placeholder dialogs, so the handlers go to the
            // rendered instances. The view dialog gets no handler.
            if (firstRender)
            {
                // attach event handler to dialog button click
                _activeGroupDialog.OnModalSubmit += CompleteModalPublish;
                _serviceAddOrUpdateDialog.OnModalSubmit += ruleAddOrUpdateDialog_OnModalSubmit;
                _confirmRuleDeletion.OnModalSubmit += CompleteModalDelete;
            }
        }

        /// <summary>
        /// Navigates to the service rule history page
        /// </summary>
        /// <returns></returns>
        private async void CompleteModalPublish()
        {
            // Runs when the publish dialog submits. It only navigates back to the group history
            // page and reloads nothing here.
            _navigationManager.NavigateTo("/service/history", false);
        }

        /// <summary>
        /// Shows the publish dialog
        /// </summary>
        private async Task Publish()
        {
            await _activeGroupDialog.ShowModal();
        }

        /// <summary>
        /// Loads the service rules
        /// </summary>
        /// <returns></returns>
        private async Task LoadServiceRules()
        {
            // Replaces the whole list with the Data of the client's result for this group's Id, so
            // after any add, edit or delete the table shows a fresh list.
            _serviceRules = (await _serviceRulesClient.GetRules(this.Id)).Data;
        }

        /// <summary>
        /// Fired after an add or update dialog has closed
        /// </summary>
        private async void ruleAddOrUpdateDialog_OnModalSubmit()
        {
            await LoadServiceRules();
            // This handler is reached through a plain C# event rather than an EventCallback on
            // this component, so Blazor does not re-render on its own; StateHasChanged is needed
            // to show the reloaded list.
            StateHasChanged();
        }

        /// <summary>
        /// Shows the dialog for viewing a rule
        /// </summary>
        /// <param name="vm"></param>
        /// <returns></returns>
        private async Task ViewRule(ServiceRuleVM vm)
        {
            // The rule is loaded into the ServiceRuleView captured inside this dialog's content.
            // The dialog is shown first and filled afterwards.
            await _serviceViewDialog.ShowModal();
            await _serviceRuleView.LoadRule(vm);
        }

        /// <summary>
        /// Shows the dialog for editing a rule
        /// </summary>
        /// <param name="vm"></param>
        /// <returns></returns>
        private async Task EditRule(ServiceRuleVM vm)
        {
            await _serviceAddOrUpdateDialog.ShowModal();
            // The same captured form serves both edit and add. Here it receives the existing rule;
            // AddRow gives it a new one.
            await _serviceRuleAddOrUpdateForm.LoadServiceRule(vm);
        }
        
        /// <summary>
        /// Deletes the selected rule
        /// </summary>
        private async void CompleteModalDelete()
        {
            // The dialog event carries no arguments, so the rule Id comes from the field that
            // DeleteRule stored.
            var result = await _serviceRulesClient.DeleteRule(currentRuleId);

            //refresh
            if (result != null && result.Succeeded)
            {
                // On a null or failed result the list is not reloaded, but StateHasChanged still
                // runs below so the page re-renders after the dialog.
                await LoadServiceRules();
            }

            StateHasChanged();
        }

        /// <summary>
        /// Asks for confirmation before deleting the rule
        /// </summary>
        /// <param name="ruleToDelete"></param>
        /// <returns></returns>
        private async Task DeleteRule(ServiceRuleVM ruleToDelete)
        {
            // Id is nullable and .Value throws InvalidOperationException when it is null, so this
            // needs a rule whose Id is set.
            currentRuleId = ruleToDelete.Id.Value;

            await _confirmRuleDeletion.ShowModal();

            // Called after ShowModal returns, so the confirm type and this message are applied to
            // the dialog once it is open.
            _confirmRuleDeletion.SetDialogState(DialogType.Confirm, "Are you sure you want to delete the selected service rule?");
        }

        /// <summary>
        /// Shows the add dialog
        /// </summary>
        /// <returns></returns>
        private async Task AddRow()
        {
            await _serviceAddOrUpdateDialog.ShowModal();
            // The new rule carries this page's group Id, so what the form saves belongs to the
            // group being edited.
            await _serviceRuleAddOrUpdateForm.LoadServiceRule(new ServiceRuleVM() { FkActiveGroupId = this.Id });
        }

        /// <summary>
        /// Renders the page
        /// </summary>
        /// <param name="builder"></param>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // Every sequence number here is a fixed literal per call site, so Blazor's diff can
            // match frames across renders. The helper methods open a region so their own numbering
            // can restart at 0.
            builder.AddMarkupContent(0, "<h1>Edit Service Rules</h1>");
            builder.OpenElement(1, "a");
            builder.AddAttribute(2, "class", "btn btn-light border-dark mb-3");
            builder.AddAttribute(3, "href", "/service/history");
            builder.AddMarkupContent(4, "<span class=\"oi oi-arrow-left text-primary\"></span> Back");
            builder.CloseElement();

            // dialog for viewing a rule
            RenderFragment viewContent = content =>
            {
                content.OpenComponent<ServiceRuleView>(0);
                content.AddComponentReferenceCapture(1, value => _serviceRuleView = (ServiceRuleView)value);
                content.CloseComponent();
            };
            builder.OpenComponent<DialogBase>(5);
            builder.AddAttribute(6, "showFooterDefaultActions", false);
            builder.AddAttribute(7, "HeaderText", "Service Rule Information");
            // CascadeDialog reads the field through a getter, so the content receives whichever
            // dialog instance the field holds when the fragment renders.
            builder.AddAttribute(8, "ChildContent", CascadeDialog(() => _serviceViewDialog, viewContent));
            builder.AddComponentReferenceCapture(9, value => _serviceViewDialog = (DialogBase)value);
            builder.CloseComponent();

            // dialog for adding or editing a rule
            RenderFragment addOrUpdateContent = content =>
            {
                content.OpenComponent<ServiceRuleAddOrUpdate>(0);
                content.AddComponentReferenceCapture(1, value => _serviceRuleAddOrUpdateForm = (ServiceRuleAddOrUpdate)value);
                content.CloseComponent();
            };
            builder.OpenComponent<DialogBase>(10);
            builder.AddAttribute(11, "showFooterDefaultActions", false);
            // The add-or-edit dialog sets no HeaderText, unlike the view and publish dialogs.
            builder.AddAttribute(12, "ChildContent", CascadeDialog(() => _serviceAddOrUpdateDialog, addOrUpdateContent));
            builder.AddComponentReferenceCapture(13, value => _serviceAddOrUpdateDialog = (DialogBase)value);
            builder.CloseComponent();

            // dialog for confirming a deletion
            builder.OpenComponent<DialogBase>(14);
            // The delete dialog has no ChildContent and, unlike the other three, does not set
            // showFooterDefaultActions to false; its text and buttons come only from these
            // attributes.
            builder.AddAttribute(15, "HeaderText", "Confirm");
            builder.AddAttribute(16, "BodyText", "Are you sure you want to remove the selected rule information?");
            builder.AddAttribute(17, "ConfirmButtonCss", "btn btn-danger");
            builder.AddAttribute(18, "ConfirmButtonText", "Yes");
            builder.AddAttribute(19, "DeclineButtonCss", "btn btn-secondary");
            builder.AddAttribute(20, "DeclineButtonText", "Cancel");
            builder.AddComponentReferenceCapture(21, value => _confirmRuleDeletion = (DialogBase)value);
            builder.CloseComponent();

            // dialog for publishing the group
            RenderFragment publishContent = content =>
            {
                content.OpenComponent<ActiveGroup.ActiveGroupPublish>(0);
                // The group Id is passed down so the publish component acts on this page's group.
                content.AddAttribute(1, "Id", Id);
                content.CloseComponent();
            };
            builder.OpenComponent<DialogBase>(22);
            builder.AddAttribute(23, "showFooterDefaultActions", false);
            builder.AddAttribute(24, "HeaderText", "Confirm Publish");
            builder.AddAttribute(25, "ConfirmButtonCss", "btn btn-primary");
            builder.AddAttribute(26, "ConfirmButtonText", "Publish");
            builder.AddAttribute(27, "DeclineButtonCss", "btn btn-secondary");
            builder.AddAttribute(28, "DeclineButtonText", "Cancel");
            builder.AddAttribute(29, "BodyText", "Please select a start date to confirm publish of binmaps. Once published edits to the selected service rule group will be unavailable.");
            builder.AddAttribute(30, "ChildContent", CascadeDialog(() => _activeGroupDialog, publishContent));
            builder.AddComponentReferenceCapture(31, value => _activeGroupDialog = (DialogBase)value);
            builder.CloseComponent();

            builder.OpenElement(32, "div");
            builder.AddAttribute(33, "style", "width:1080px;");
            // Nothing inside the fixed-width div renders until the rules are loaded.
            if (_serviceRules != null)
            {
                // A published group shows its start date and description above a read-only table.
                // The else branch shows the editable card.
                if (_currentActiveGroup != null && _currentActiveGroup.IsPublished)
                {
                    builder.OpenElement(34, "p");
                    builder.AddContent(35, "Start Date: ");
                    builder.AddContent(36, _currentActiveGroup.LocalStartDate);
                    builder.CloseElement();
                    builder.OpenElement(37, "p");
                    builder.AddContent(38, "Description: ");
                    builder.AddContent(39, _currentActiveGroup.Description);
                    builder.CloseElement();
                    // The tables at 40 and 56 are separate call sites of BuildRulesTable. Each
                    // opens its own region, so the numbers inside do not clash.
                    BuildRulesTable(builder, 40, false);
                }
                else
                {
                    builder.OpenElement(41, "div");
                    builder.AddAttribute(42, "class", "card");
                    builder.OpenElement(43, "div");
                    builder.AddAttribute(44, "class", "card-header");
                    builder.OpenElement(45, "button");
                    builder.AddAttribute(46, "class", "btn btn-secondary me-2");
                    builder.AddAttribute(47, "title", "Add row");
                    builder.AddAttribute(48, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, AddRow));
                    builder.AddMarkupContent(49, "<span class=\"oi oi-plus me-2\"></span> Add Service Rule");
                    builder.CloseElement();
                    // Publish appears only when the group has at least one rule. For example, an
                    // empty list shows only the Add Service Rule button.
                    if (_serviceRules != null && _serviceRules.Any())
                    {
                        builder.OpenElement(50, "button");
                        builder.AddAttribute(51, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, Publish));
                        builder.AddAttribute(52, "class", "btn btn-primary me-2");
                        builder.AddMarkupContent(53, "<span class=\"oi oi-cloud-upload me-2\"></span> Publish");
                        builder.CloseElement();
                    }
                    builder.CloseElement();
                    builder.OpenElement(54, "div");
                    builder.AddAttribute(55, "class", "card-body");
                    BuildRulesTable(builder, 56, true);
                    builder.CloseElement();
                    builder.CloseElement();
                }
            }
            builder.CloseElement();
        }

        /// <summary>
        /// Wraps dialog content so that the dialog is cascaded to it
        /// </summary>
        private RenderFragment CascadeDialog(Func<DialogBase> dialog, RenderFragment content) => builder =>
        {
            builder.OpenComponent<CascadingValue<DialogBase>>(0);
            builder.AddAttribute(1, "Value", dialog());
            builder.AddAttribute(2, "ChildContent", content);
            builder.CloseComponent();
        };

        /// <summary>
        /// Renders the table of service rules
        /// </summary>
        private void BuildRulesTable(RenderTreeBuilder builder, int sequence, bool editable)
        {
            // editable is captured in the closure, so every row's menu follows the same mode as
            // the table.
            RenderFragment<ServiceRuleVM> actions = rule => BuildActions(rule, editable);
            RenderFragment<ServiceRuleVM> detail = BuildDetail;

            // Seven data columns come first, then the Action column, then a per-row detail
            // template with the min and max ranges, then the pager.
            RenderFragment columns = tableContent =>
            {
                AddColumn(tableContent, 0, "Carrier", x => x.CarrierDisplay);
                AddColumn(tableContent, 1, "Service Type", x => x.ServiceTypeDisplay);
                AddColumn(tableContent, 2, "Extra Service Code One", x => x.ExtraServiceCodeOne);
                AddColumn(tableContent, 3, "Extra Service Code Two", x => x.ExtraServiceCodeTwo);
                // The three flags are boxed to object through the Field expression type, like
                // every other column value.
                AddColumn(tableContent, 4, "Is Ormd", x => x.IsOrmd);
                AddColumn(tableContent, 5, "Is Po Box", x => x.IsPoBox);
                AddColumn(tableContent, 6, "Is Bin Match", x => x.IsBinMatch);

                tableContent.OpenComponent<Column<ServiceRuleVM>>(7);
                tableContent.AddAttribute(8, "Title", "Action");
                tableContent.AddAttribute(9, "Template", actions);
                tableContent.CloseComponent();

                tableContent.OpenComponent<DetailTemplate<ServiceRuleVM>>(10);
                tableContent.AddAttribute(11, "ChildContent", detail);
                tableContent.CloseComponent();

                tableContent.OpenComponent<Pager>(12);
                tableContent.AddAttribute(13, "ShowPageNumber", true);
                tableContent.AddAttribute(14, "ShowTotalCount", false);
                tableContent.AddAttribute(15, "ShowPageSizes", true);
                tableContent.CloseComponent();
            };

            // The region lets this table's inner sequence numbers start at 0, whichever sequence
            // the caller passes.
            builder.OpenRegion(sequence);
            builder.OpenComponent<Table<ServiceRuleVM>>(0);
            // Items is the list reference that LoadServiceRules replaces, so after a reload the
            // table gets the new list on the next render.
            builder.AddAttribute(1, "Items", _serviceRules);
            builder.AddAttribute(2, "ChildContent", columns);
            builder.CloseComponent();
            builder.CloseRegion();
        }

        /// <summary>
        /// Adds a column to the rules table
        /// </summary>
        private void AddColumn(RenderTreeBuilder builder, int sequence, string title, Expression<Func<ServiceRuleVM, object>> field)
        {
            // Each column sits in its own region keyed by the caller's sequence, 0 to 6 in
            // BuildRulesTable, so its inner frames can reuse 0 to 2.
            builder.OpenRegion(sequence);
            builder.OpenComponent<Column<ServiceRuleVM>>(0);
            builder.AddAttribute(1, "Title", title);
            builder.AddAttribute(2, "Field", field);
            builder.CloseComponent();
            builder.CloseRegion();
        }

        /// <summary>
        /// Renders the action menu of a rule
        /// </summary>
        private RenderFragment BuildActions(ServiceRuleVM rule, bool editable) => actions =>
        {
            actions.AddMarkupContent(0, "<a class=\"nav-link\" href=\"#\" id=\"navbarDropdown\" role=\"button\" data-bs-toggle=\"dropdown\" aria-expanded=\"false\"><span class=\"oi oi-ellipses\"></span></a>");
            actions.OpenElement(1, "ul");
            actions.AddAttribute(2, "class", "dropdown-menu");
            actions.AddAttribute(3, "aria-labelledby", "navbarDropdown");
            // With editable false the menu holds only View; with true it holds Edit, View, a
            // divider and Delete, in that order.
            if (editable)
            {
                AddActionItem(actions, 4, "oi-pencil text-primary", "Edit", () => EditRule(rule));
            }
            AddActionItem(actions, 5, "oi-eye text-primary", "View", () => ViewRule(rule));
            if (editable)
            {
                actions.AddMarkupContent(6, "<li><hr class=\"dropdown-divider\"></li>");
                AddActionItem(actions, 7, "oi-trash text-danger", "Delete", () => DeleteRule(rule));
            }
            actions.CloseElement();
        };

        /// <summary>
        /// Adds an item to the action menu
        /// </summary>
        private void AddActionItem(RenderTreeBuilder builder, int sequence, string iconCss, string text, Func<Task> onClick)
        {
            builder.OpenRegion(sequence);
            builder.OpenElement(0, "li");
            builder.OpenElement(1, "button");
            // Created with this component as receiver, so once the handler's task completes Blazor
            // re-renders this page. The Edit, View and Delete actions therefore need no
            // StateHasChanged of their own.
            builder.AddAttribute(2, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, onClick));
            builder.AddAttribute(3, "class", "btn dropdown-item");
            builder.AddAttribute(4, "type", "button");
            // The icon class and text are inserted as raw markup. BuildActions passes only fixed
            // strings here.
            builder.AddMarkupContent(5, $"<span class=\"oi {iconCss} me-2\"></span> {text}");
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseRegion();
        }

        /// <summary>
        /// Renders the min and max values of a rule
        /// </summary>
        private RenderFragment BuildDetail(ServiceRuleVM rule) => detail =>
        {
            detail.OpenElement(0, "table");
            detail.AddAttribute(1, "class", "table");
            detail.AddMarkupContent(2, "<thead><tr><th scope=\"col\"></th><th scope=\"col\">Min</th><th scope=\"col\">Max</th></tr></thead>");
            detail.OpenElement(3, "tbody");
            // Six rows use region sequences 4 to 9, each holding a label, a min cell and a max
            // cell.
            AddRangeRow(detail, 4, "Weight", rule.MinWeight, rule.MaxWeight);
            AddRangeRow(detail, 5, "Length", rule.MinLength, rule.MaxLength);
            AddRangeRow(detail, 6, "Height", rule.MinHeight, rule.MaxHeight);
            AddRangeRow(detail, 7, "Width", rule.MinWidth, rule.MaxWidth);
            AddRangeRow(detail, 8, "Total Dimensions", rule.MinTotalDimensions, rule.MaxTotalDimensions);
            AddRangeRow(detail, 9, "Zone", rule.ZoneMin, rule.ZoneMax);
            detail.CloseElement();
            detail.CloseElement();
        };

        /// <summary>
        /// Adds a row with a min and a max value
        /// </summary>
        private void AddRangeRow(RenderTreeBuilder builder, int sequence, string label, object min, object max)
        {
            builder.OpenRegion(sequence);
            builder.OpenElement(0, "tr");
            // The label is written as raw markup inside the cell; every caller passes a fixed
            // string.
            builder.AddMarkupContent(1, $"<td>{label}</td>");
            builder.OpenElement(2, "td");
            // min and max are typed object so that values of different types share one method.
            // AddContent writes the value's text, and a null value renders as an empty cell.
            builder.AddContent(3, min);
            builder.CloseElement();
            builder.OpenElement(4, "td");
            builder.AddContent(5, max);
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseRegion();
        }
    }
}
