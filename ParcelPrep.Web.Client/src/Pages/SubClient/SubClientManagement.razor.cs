/*
 * Shows the subclients of one site, whose id comes from the route, and lets a System Administrator
 * add, view, edit, publish and change add-ons for them. OnInitializedAsync loads the subclient
 * list and the site record. BuildRenderTree draws a publish component, three dialogs and a table
 * whose per-row dropdown calls the action methods. The page fields are reassigned through
 * reference captures to the rendered child components, and the action methods call those. Submits
 * from the add/update dialog and the publish component re-fetch the list and re-render.
 */
using System.Linq.Expressions;
using System.Text.Json;
using BlazorTable;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using ParcelPrep.Web.Client.Internal;
using ParcelPrep.Web.Client.Managers;
using ParcelPrep.Web.Client.Pages.Core;
using ParcelPrep.Web.Client.Pages.Recurly;
using ParcelPrep.Web.Domain.Models;

namespace ParcelPrep.Web.Client.Pages.SubClient;

[Authorize(Roles = "System Administrator")]
[Route("/subclient/management/{Id:int}")]
public class SubClientManagement : ComponentBase
{
    /// <summary>
    /// Route value used three ways: as the site id for GetSiteByIdAsync, as the filter for
    /// GetSubClients, and as FkSiteId on new rows.
    /// </summary>
    [Parameter] public int Id { get; set; }

    [Inject] protected SubClientManager _subClientManager { get; set; }
    [Inject] protected SiteManager _siteManager { get; set; }

    /// <summary>
    /// These fields start as fresh instances so they are never null. BuildRenderTree reassigns each
    /// one through AddComponentReferenceCapture to the component actually rendered, and the action
    /// methods call whichever instance is assigned at that moment.
    /// </summary>
    private DialogBase _addOrUpdateDialog = new();
    private DialogBase _markupDialog = new();
    private DialogBase _subclientViewDialog = new();

    private DialogBase _addOrUpdateAddOnsDialog = new();
    private RecurlyAccountAddOnLookup _addOrUpdateAddOnComponent = new();

    /// <summary>
    /// Stays null until LoadSubclientsAsync finishes. It is passed straight to the table as Items,
    /// so any render before then hands the table null.
    /// </summary>
    private List<SubClientVM> _subclients;

    private SubClientAddOrUpdate _addOrUpdate = new();
    private SubClientView _view = new();
    private SubClientPublish _publish = new();

    /// <summary>
    /// Starts as an empty SiteVM so BuildRenderTree can read FkClientId and Description before the
    /// site request returns. Publish and View read Name and Description from it.
    /// </summary>
    private SiteVM _currentSite = new();

    [Inject] private SessionStorageAccessor _sessionStorageAccessor { get; set; }
    [Inject] private IAuthorizationService _authorizationService { get; set; }
    [Inject] private IAuthenticationManager _authenticationManager { get; set; }

    /// <summary>
    /// Subclients are fetched first, then the site. A render can happen after each await, so the
    /// header and back link may briefly show default site values.
    /// </summary>
    protected override async Task OnInitializedAsync()
    {
        await LoadSubclientsAsync();

        var result = await _siteManager.GetSiteByIdAsync(Id);

        _currentSite = result.Data;
    }

    /// <summary>
    /// Subscribes only on the first render because the reference captures have assigned the
    /// rendered dialog and publish component by then. Subscribing earlier would attach to the
    /// initial instances, which never raise the event, so a submit would not refresh the list.
    /// </summary>
    protected override void OnAfterRender(bool firstRender)
    {
        if (firstRender)
        {
            _addOrUpdateDialog.OnModalSubmit += addOrUpdateDialog_OnModalSubmit;
            _publish.OnModalSubmit += addOrUpdateDialog_OnModalSubmit;
        }
    }

    /// <summary>
    /// Opens the publish modal, then loads the row and the site name into it; the name comes from
    /// _currentSite and is empty if the site has not loaded yet.
    /// </summary>
    private async Task Publish(SubClientVM vm)
    {
        await _publish.ShowModal();
        await _publish.LoadSubclient(vm, _currentSite.Name);
    }

    /// <summary>
    /// The row must have an Id; vm.Id.Value throws InvalidOperationException on a null Id, for
    /// example on a row that was never saved.
    /// </summary>
    private async Task EditAddOns(SubClientVM vm)
    {
        await _addOrUpdateAddOnsDialog.ShowModal();
        await _addOrUpdateAddOnComponent.SetSubClientId(vm.Id.Value);
    }

    private async Task Edit(SubClientVM vm)
    {
        await _addOrUpdateDialog.ShowModal();
        // Serializing and deserializing produces a separate copy, so edits made in the dialog do
        // not change the row object the table is showing. The table only changes when the list is
        // reloaded after a submit.
        await _addOrUpdate.LoadSubclient(JsonSerializer.Deserialize<SubClientVM>(JsonSerializer.Serialize(vm)));
    }

    /// <summary>
    /// async void because it is attached to a plain event, not an EventCallback. Blazor does not
    /// re-render after such events on its own, so StateHasChanged is called once the list is
    /// replaced.
    /// </summary>
    private async void addOrUpdateDialog_OnModalSubmit()
    {
        await LoadSubclientsAsync();
        StateHasChanged();
    }

    private async Task LoadSubclientsAsync()
    {
        // Replaces the whole list with the server's result rather than merging changes into the
        // existing rows.
        var result = await _subClientManager.GetSubClients(Id);
        _subclients = result.Data;
    }


    private async Task AddRow()
    {
#pragma warning disable CS8625
        await _addOrUpdateDialog.ShowModal();
        // The new blank row is tied to the current site through FkSiteId, since the dialog has no
        // other source for the site.
        await _addOrUpdate.LoadSubclient(new SubClientVM() { FkSiteId = Id });
#pragma warning restore CS8625
    }

    private async Task View(SubClientVM vm)
    {
        // Sets SiteDescription on the table's own row object rather than a copy, so the value
        // stays on that row after the dialog closes.
        vm.SiteDescription = _currentSite.Description;
        await _subclientViewDialog.ShowModal();
        await _view.LoadSubclient(vm);
    }

    /// <summary>
    /// Sequence numbers are hard-coded and must stay fixed for each position. The diffing logic
    /// compares them across renders, and each branch of a conditional uses its own numbers.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.AddMarkupContent(0, "<h3>Edit Subclients</h3>\r\n");

        builder.OpenElement(1, "a");
        builder.AddAttribute(2, "class", "btn btn-light border-dark mb-3");
        // Until the site loads, FkClientId is the default value from the empty SiteVM, so the link
        // points at that id.
        builder.AddAttribute(3, "href", "/site/management/" + _currentSite.FkClientId.ToString());
        builder.AddMarkupContent(4, "<span class=\"oi oi-arrow-left text-primary\"></span> Back");
        builder.CloseElement();

        // Unlike the other three, the publish component is not wrapped in a DialogBase; its own
        // ShowModal and OnModalSubmit are used directly.
        builder.OpenComponent<SubClientPublish>(6);
        builder.AddComponentReferenceCapture(7, value => _publish = (SubClientPublish)value);
        builder.CloseComponent();

        // Add / update dialog
        builder.OpenComponent<DialogBase>(9);
        builder.AddAttribute(10, "HeaderText", "Add or Update Subclient");
        builder.AddAttribute(11, "showFooterDefaultActions", false);
        builder.AddAttribute(12, "ChildContent", (RenderFragment)(dialog =>
        {
            dialog.OpenComponent<CascadingValue<DialogBase>>(13);
            // Cascades the dialog field as it stands at render time. On the first render that is
            // the initial instance, and the capture below replaces it, so later renders cascade
            // the rendered dialog to the SubClientAddOrUpdate content.
            dialog.AddAttribute(14, "Value", _addOrUpdateDialog);
            dialog.AddAttribute(15, "ChildContent", (RenderFragment)(content =>
            {
                content.OpenComponent<SubClientAddOrUpdate>(16);
                content.AddComponentReferenceCapture(17, value => _addOrUpdate = (SubClientAddOrUpdate)value);
                content.CloseComponent();
            }));
            dialog.CloseComponent();
        }));
        // This capture is what lets Edit and AddRow call ShowModal on the visible dialog and lets
        // OnAfterRender subscribe to its submit event.
        builder.AddComponentReferenceCapture(18, value => _addOrUpdateDialog = (DialogBase)value);
        builder.CloseComponent();

        // View dialog
        builder.OpenComponent<DialogBase>(20);
        builder.AddAttribute(21, "showFooterDefaultActions", false);
        builder.AddAttribute(22, "HeaderText", "Subclient Information");
        builder.AddAttribute(23, "ChildContent", (RenderFragment)(dialog =>
        {
            dialog.OpenComponent<CascadingValue<DialogBase>>(24);
            // Same pattern as the add/update dialog: SubClientView receives this dialog as a
            // cascading value and is reached through _view.
            dialog.AddAttribute(25, "Value", _subclientViewDialog);
            dialog.AddAttribute(26, "ChildContent", (RenderFragment)(content =>
            {
                content.OpenComponent<SubClientView>(27);
                content.AddComponentReferenceCapture(28, value => _view = (SubClientView)value);
                content.CloseComponent();
            }));
            dialog.CloseComponent();
        }));
        builder.AddComponentReferenceCapture(29, value => _subclientViewDialog = (DialogBase)value);
        builder.CloseComponent();

        // Add-ons dialog
        builder.OpenComponent<DialogBase>(31);
        builder.AddAttribute(32, "showFooterDefaultActions", false);
        builder.AddAttribute(33, "HeaderText", "Addon Info");
        builder.AddAttribute(34, "ChildContent", (RenderFragment)(dialog =>
        {
            dialog.OpenComponent<CascadingValue<DialogBase>>(35);
            // Cascades the add-ons dialog to the add-on lookup, which EditAddOns reaches through
            // _addOrUpdateAddOnComponent.
            dialog.AddAttribute(36, "Value", _addOrUpdateAddOnsDialog);
            dialog.AddAttribute(37, "ChildContent", (RenderFragment)(content =>
            {
                content.OpenComponent<RecurlyAccountAddOnLookup>(38);
                content.AddComponentReferenceCapture(39, value => _addOrUpdateAddOnComponent = (RecurlyAccountAddOnLookup)value);
                content.CloseComponent();
            }));
            dialog.CloseComponent();
        }));
        builder.AddComponentReferenceCapture(40, value => _addOrUpdateAddOnsDialog = (DialogBase)value);
        builder.CloseComponent();

        // Site header
        builder.OpenElement(42, "div");
        builder.AddAttribute(43, "class", "row mb-3");
        builder.OpenElement(44, "div");
        builder.AddAttribute(45, "class", "col-sm-12");
        builder.OpenElement(46, "p");
        builder.AddContent(47, " Site: ");
        // Empty or null until the site request returns.
        builder.AddContent(48, _currentSite.Description);
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();

        // Add button
        builder.OpenElement(50, "div");
        builder.AddAttribute(51, "class", "row mb-3");
        builder.OpenElement(52, "div");
        builder.AddAttribute(53, "class", "col-sm-12");
        builder.OpenElement(54, "button");
        builder.AddAttribute(55, "class", "btn btn-primary me-2");
        builder.AddAttribute(56, "title", "Add row");
        // The lambda discards nothing: AddRow's Task is returned to the EventCallback, which
        // awaits it and re-renders afterwards.
        builder.AddAttribute(57, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => AddRow()));
        builder.AddMarkupContent(58, "<span class=\"oi oi-plus me-2\"></span> Add Subclient");
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();

        // Subclient table
        builder.OpenComponent<Table<SubClientVM>>(60);
        // Rows are re-bound on every render, so replacing _subclients and re-rendering is enough
        // to refresh the table.
        builder.AddAttribute(61, "Items", _subclients);
        builder.AddAttribute(62, "ChildContent", (RenderFragment)(table =>
        {
            table.OpenComponent<Column<SubClientVM>>(63);
            table.AddAttribute(64, "Title", "Subclient");
            // Each Field expression picks the property the column shows; values are boxed to
            // object so one expression type fits every column.
            table.AddAttribute(65, "Field", (Expression<Func<SubClientVM, object>>)(x => x.Description));
            table.CloseComponent();

            table.OpenComponent<Column<SubClientVM>>(67);
            table.AddAttribute(68, "Title", "Time Zone");
            table.AddAttribute(69, "Field", (Expression<Func<SubClientVM, object>>)(x => x.TimeZoneDisplay));
            table.CloseComponent();

            table.OpenComponent<Column<SubClientVM>>(71);
            table.AddAttribute(72, "Title", "Is Published");
            table.AddAttribute(73, "Field", (Expression<Func<SubClientVM, object>>)(x => x.IsPublished));
            // The template replaces the plain boolean with a disabled switch, so publishing state
            // can only be changed through the Publish action. Every row renders the same element
            // id.
            table.AddAttribute(74, "Template", (RenderFragment<SubClientVM>)(context => cell =>
            {
                cell.OpenElement(75, "div");
                cell.AddAttribute(76, "class", "form-check form-switch");
                cell.OpenElement(77, "input");
                cell.AddAttribute(78, "class", "form-check-input");
                cell.AddAttribute(79, "type", "checkbox");
                cell.AddAttribute(80, "role", "switch");
                cell.AddAttribute(81, "id", "flexSwitchCheckChecked");
                cell.AddAttribute(82, "checked", context.IsPublished);
                cell.AddAttribute(83, "disabled");
                cell.CloseElement();
                cell.AddMarkupContent(84, "<label class=\"form-check-label\" for=\"flexSwitchCheckChecked\"></label>");
                cell.CloseElement();
            }));
            table.CloseComponent();

            table.OpenComponent<Column<SubClientVM>>(86);
            table.AddAttribute(87, "Title", "Published Date");
            table.AddAttribute(88, "Field", (Expression<Func<SubClientVM, object>>)(x => x.LocalPublishedDate));
            table.CloseComponent();

            table.OpenComponent<Column<SubClientVM>>(90);
            table.AddAttribute(91, "Title", "Start Date");
            table.AddAttribute(92, "Field", (Expression<Func<SubClientVM, object>>)(x => x.LocalStartDate));
            table.CloseComponent();

            table.OpenComponent<Column<SubClientVM>>(94);
            table.AddAttribute(95, "Title", "Published By");
            table.AddAttribute(96, "Field", (Expression<Func<SubClientVM, object>>)(x => x.PublishedBy));
            table.CloseComponent();

            table.OpenComponent<Column<SubClientVM>>(98);
            table.AddAttribute(99, "Title", "Action");
            table.AddAttribute(100, "Template", (RenderFragment<SubClientVM>)(context => cell =>
            {
                cell.AddMarkupContent(101, "<a class=\"nav-link\" href=\"#\" id=\"navbarDropdown\" role=\"button\" data-bs-toggle=\"dropdown\" aria-expanded=\"false\"><span class=\"oi oi-ellipses\"></span></a>\r\n");
                cell.OpenElement(102, "ul");
                cell.AddAttribute(103, "class", "dropdown-menu");
                cell.AddAttribute(104, "aria-labelledby", "navbarDropdown");

                // Published rows always offer View and offer Edit only after the delay below.
                // Unpublished rows offer View, Publish and Edit. Edit Addons follows on every row.
                if (context.IsPublished)
                {
                    cell.OpenElement(105, "li");
                    cell.OpenElement(106, "button");
                    cell.AddAttribute(107, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => View(context)));
                    cell.AddAttribute(108, "class", "btn dropdown-item");
                    cell.AddAttribute(109, "type", "button");
                    cell.AddMarkupContent(110, "<span class=\"oi oi-eye text-primary me-2\"></span> View");
                    cell.CloseElement();
                    cell.CloseElement();

                    // Published entries become editable again five minutes after publishing
                    if (DateTime.UtcNow.Subtract(context.PublishedDateUtc.Value).TotalMinutes > 5)
                    {
                        // Reached only when more than five minutes have passed since
                        // PublishedDateUtc. For example, a row published 3 minutes ago gives 3 >
                        // 5, false, so no Edit; at 7 minutes it appears. The check runs only
                        // during a render, so the button appears on the next re-render, not when
                        // the time passes. Published rows must have PublishedDateUtc set, or
                        // .Value throws.
                        cell.OpenElement(111, "li");
                        cell.OpenElement(112, "button");
                        cell.AddAttribute(113, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => Edit(context)));
                        cell.AddAttribute(114, "class", "btn dropdown-item");
                        cell.AddAttribute(115, "type", "button");
                        cell.AddMarkupContent(116, "<span class=\"oi oi-pencil text-primary me-2\"></span> Edit");
                        cell.CloseElement();
                        cell.CloseElement();
                    }
                }
                else
                {
                    cell.OpenElement(117, "li");
                    cell.OpenElement(118, "button");
                    cell.AddAttribute(119, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => View(context)));
                    cell.AddAttribute(120, "class", "btn dropdown-item");
                    cell.AddAttribute(121, "type", "button");
                    cell.AddMarkupContent(122, "<span class=\"oi oi-eye text-primary me-2\"></span> View");
                    cell.CloseElement();
                    cell.CloseElement();

                    cell.OpenElement(124, "li");
                    cell.OpenElement(125, "button");
                    // Publish is offered only in this unpublished branch; a completed publish
                    // raises OnModalSubmit, which reloads the list so the row switches branches.
                    cell.AddAttribute(126, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => Publish(context)));
                    cell.AddAttribute(127, "class", "btn dropdown-item");
                    cell.AddAttribute(128, "type", "button");
                    cell.AddMarkupContent(129, "<span class=\"oi oi-cloud-upload text-primary me-2\"></span> Publish");
                    cell.CloseElement();
                    cell.CloseElement();

                    cell.OpenElement(131, "li");
                    cell.OpenElement(132, "button");
                    cell.AddAttribute(133, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => Edit(context)));
                    cell.AddAttribute(134, "class", "btn dropdown-item");
                    cell.AddAttribute(135, "type", "button");
                    cell.AddMarkupContent(136, "<span class=\"oi oi-pencil text-primary me-2\"></span> Edit");
                    cell.CloseElement();
                    cell.CloseElement();
                }

                // Outside both branches, so add-ons can be edited whatever the publishing state.
                cell.OpenElement(137, "li");
                cell.OpenElement(138, "button");
                cell.AddAttribute(139, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => EditAddOns(context)));
                cell.AddAttribute(140, "class", "btn dropdown-item");
                cell.AddAttribute(141, "type", "button");
                cell.AddMarkupContent(142, "<span class=\"oi oi-pencil text-primary me-2\"></span> Edit Addons");
                cell.CloseElement();
                cell.CloseElement();

                cell.CloseElement();
            }));
            table.CloseComponent();

            // Placed inside the table's child content so BlazorTable pages the rows, with
            // page-size choices and page number shown and the total count hidden.
            table.OpenComponent<Pager>(144);
            table.AddAttribute(145, "ShowPageNumber", true);
            table.AddAttribute(146, "ShowTotalCount", false);
            table.AddAttribute(147, "ShowPageSizes", true);
            table.CloseComponent();
        }));
        builder.CloseComponent();
    }
}
