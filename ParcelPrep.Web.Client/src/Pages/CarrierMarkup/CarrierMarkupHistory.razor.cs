/*
 * Blazor page, open only to the System Administrator role, that lists carrier markup groups in a
 * paged grid, opens an upload dialog and downloads each row's import file. OnInitializedAsync
 * fills Data once from the active group client, and BuildRenderTree builds the heading, a dialog
 * holding CarrierUploadComponent, an Import button and the grid by hand. During rendering,
 * reference captures overwrite the fields created at construction, so _UploadDialog points at the
 * shown dialog and OnImportClick opens that one. Each row's menu passes its item to DownloadFile,
 * which sends only the file name to the markup client.
 */
using System.Threading.Tasks;
using DevExpress.Blazor;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using ParcelPrep.Web.Client.Managers;
using ParcelPrep.Web.Client.Pages.Core;
using ParcelPrep.Web.Domain.Models;

namespace ParcelPrep.Web.Client.Pages.CarrierMarkup;

/// <summary>
/// Only users in the System Administrator role can reach this route.
/// </summary>
[Authorize(Roles = "System Administrator")]
[Route("/carrierMarkups/history")]
public class CarrierMarkupHistory : ComponentBase
{

    [Inject]
    private SessionStorageAccessor _sessionStorageAccessor { get; set; }
    
    [Inject]
    private IAuthorizationService _authorizationService { get; set; } = null!;
    
    [Inject]
    private IAuthenticationManager _authenticationManager { get; set; }

    [Inject]
    private ActiveGroupClient _activeGroupClient { get; set; }

    [Inject]
    private CarrierMarkupClient _carrierMarkupClient { get; set; }

    /// <summary>
    /// The reference capture at the end of BuildRenderTree reassigns this to the rendered grid;
    /// nothing else in this class reads it.
    /// </summary>
    private DxGrid _activeGroupManagementGrid = new DxGrid();
    /// <summary>
    /// The capture in BuildRenderTree reassigns this to the rendered dialog; it is the same field
    /// that is cascaded to the upload component and shown by OnImportClick.
    /// </summary>
    private DialogBase _UploadDialog = new DialogBase();

    public CarrierMarkupVM carrierMarkups { get; set; } = new CarrierMarkupVM();

    /// <summary>
    /// Holds whatever GetActiveGlobalGroups returns, handed unchanged to the grid's Data parameter.
    /// </summary>
    private object Data { get; set; }

    protected override async Task OnInitializedAsync()
    {
        // Runs once, before the first render, so the grid is bound to this value from its first
        // appearance.
        Data = _activeGroupClient.GetActiveGlobalGroups("CARRIERMARKUPS");
    }

    protected void OnValidSubmit() { }

    /// <summary>
    /// Only the row's FileName reaches the client; the menu offers this action only when FileName
    /// is non-empty.
    /// </summary>
    protected async Task DownloadFile(ActiveGroupGridItem item)
    {
        await _carrierMarkupClient.CarrierMarkupDownload(item.FileName);
    }

    /// <summary>
    /// Opens the dialog instance captured in BuildRenderTree rather than the one created with the
    /// field.
    /// </summary>
    private async Task OnImportClick()
    {
        await _UploadDialog.ShowModal();
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // Sequence numbers must stay fixed for each source position so Blazor's diff can match
        // frames between renders; any new frame needs its own number.
        builder.AddMarkupContent(0, "<h3>Master Account Carrier Markups</h3>\r\n\r\n");

        builder.OpenComponent<DialogBase>(1);
        builder.AddAttribute(2, "HeaderText", "Carrier Markups Upload");
        builder.AddAttribute(3, "showFooterDefaultActions", false);
        // Cascading _UploadDialog as a DialogBase value lets CarrierUploadComponent, nested
        // inside, receive the dialog through a cascading parameter.
        builder.AddAttribute(4, "ChildContent", (RenderFragment)(dialogBuilder =>
        {
            dialogBuilder.OpenComponent<CascadingValue<DialogBase>>(5);
            dialogBuilder.AddAttribute(6, "Value", _UploadDialog);
            dialogBuilder.AddAttribute(7, "ChildContent", (RenderFragment)(valueBuilder =>
            {
                valueBuilder.OpenComponent<CarrierUploadComponent>(8);
                valueBuilder.CloseComponent();
            }));
            dialogBuilder.CloseComponent();
        }));
        // Blazor requires the reference capture after all attributes and before CloseComponent.
        builder.AddComponentReferenceCapture(9, value => _UploadDialog = (DialogBase)value);
        builder.CloseComponent();

        builder.AddMarkupContent(10, "\r\n\r\n");

        builder.OpenElement(11, "button");
        // Passing this as the receiver makes the page re-render after the handler finishes.
        builder.AddAttribute(12, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, OnImportClick));
        builder.AddAttribute(13, "class", "btn btn-primary mb-3");
        builder.AddMarkupContent(14, "<span class=\"oi oi-plus me-2\"></span> Import \r\n");
        builder.CloseElement();

        builder.AddMarkupContent(15, "\r\n\r\n");

        builder.OpenComponent<DxGrid>(16);
        builder.AddAttribute(17, "PagerPosition", GridPagerPosition.Bottom);
        builder.AddAttribute(18, "PageSizeSelectorVisible", true);
        // The initial page size of 10 set below is one of these options.
        builder.AddAttribute(19, "PageSizeSelectorItems", new int[] { 10, 20, 100 });
        builder.AddAttribute(20, "Data", Data);
        builder.AddAttribute(21, "PagerSwitchToInputBoxButtonCount", 10);
        builder.AddAttribute(22, "PagerVisibleNumericButtonCount", 10);
        builder.AddAttribute(23, "PageSize", 10);
        builder.AddAttribute(24, "Columns", (RenderFragment)(columnsBuilder =>
        {
            columnsBuilder.OpenComponent<DxGridDataColumn>(25);
            columnsBuilder.AddAttribute(26, "FieldName", "Description");
            columnsBuilder.AddAttribute(27, "Caption", "Description");
            columnsBuilder.AddAttribute(28, "AllowSort", (bool?)false);
            columnsBuilder.AddAttribute(29, "MinWidth", 100);
            columnsBuilder.CloseComponent();

            columnsBuilder.AddMarkupContent(30, "\r\n        ");

            columnsBuilder.OpenComponent<DxGridDataColumn>(31);
            columnsBuilder.AddAttribute(32, "FieldName", "StartDateUTC");
            columnsBuilder.AddAttribute(33, "Caption", "Start Date");
            columnsBuilder.AddAttribute(34, "AllowSort", (bool?)false);
            columnsBuilder.AddAttribute(35, "MinWidth", 100);
            // Rows start in descending start-date order, while AllowSort false keeps users from
            // changing the sort from the header.
            columnsBuilder.AddAttribute(36, "SortOrder", GridColumnSortOrder.Descending);
            columnsBuilder.CloseComponent();

            columnsBuilder.AddMarkupContent(37, "\r\n        ");

            // Has no FieldName, so its cells show only what CellDisplayTemplate renders.
            columnsBuilder.OpenComponent<DxGridDataColumn>(38);
            columnsBuilder.AddAttribute(39, "Caption", "Action");
            columnsBuilder.AddAttribute(40, "AllowSort", (bool?)false);
            columnsBuilder.AddAttribute(41, "MinWidth", 100);
            columnsBuilder.AddAttribute(42, "Width", "100");
            // Runs once for each row; context.DataItem is cast to ActiveGroupGridItem, so the
            // items in Data must be of that type or the cast throws.
            columnsBuilder.AddAttribute(43, "CellDisplayTemplate", (RenderFragment<GridDataColumnCellDisplayTemplateContext>)(context => cellBuilder =>
            {
                cellBuilder.OpenComponent<DxMenu>(44);
                cellBuilder.AddAttribute(45, "DropDownActionMode", MenuDropDownActionMode.Hover);
                cellBuilder.AddAttribute(46, "ItemsPosition", ItemPosition.Center);
                cellBuilder.AddAttribute(47, "CollapseItemsToHamburgerMenu", false);
                cellBuilder.AddAttribute(48, "Target", "_blank");
                cellBuilder.AddAttribute(49, "Items", (RenderFragment)(menuBuilder =>
                {
                    menuBuilder.OpenComponent<DxMenuItem>(50);
                    menuBuilder.AddAttribute(51, "IconCssClass", "oi oi-ellipses text-primary");
                    menuBuilder.AddAttribute(52, "Items", (RenderFragment)(subMenuBuilder =>
                    {
                        subMenuBuilder.OpenComponent<DxMenuItem>(53);
                        subMenuBuilder.AddAttribute(54, "Template", (RenderFragment<IMenuItemInfo>)(menu => itemBuilder =>
                        {
                            var item = (ActiveGroupGridItem)context.DataItem;
                            // For rows without a file name the submenu item renders nothing, so no
                            // download is offered.
                            if (!string.IsNullOrEmpty(item.FileName))
                            {
                                itemBuilder.OpenElement(55, "button");
                                itemBuilder.AddAttribute(56, "class", "btn dropdown-item");
                                itemBuilder.AddAttribute(57, "type", "button");
                                // Reads the row from context when clicked, so each button
                                // downloads the file of its own row.
                                itemBuilder.AddAttribute(58, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => DownloadFile((ActiveGroupGridItem)context.DataItem)));
                                itemBuilder.AddMarkupContent(59, "<span class=\"oi oi-cloud-download text-primary me-2\"></span> Download Import File\r\n                                            ");
                                itemBuilder.CloseElement();
                            }
                        }));
                        subMenuBuilder.CloseComponent();
                    }));
                    menuBuilder.CloseComponent();
                }));
                cellBuilder.CloseComponent();
            }));
            columnsBuilder.CloseComponent();
        }));
        // As with the dialog, the capture has to come after the attributes and before the
        // component is closed.
        builder.AddComponentReferenceCapture(60, value => _activeGroupManagementGrid = (DxGrid)value);
        builder.CloseComponent();
    }
}
