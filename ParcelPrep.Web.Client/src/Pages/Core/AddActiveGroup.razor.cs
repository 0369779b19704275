/*
 * Shows a form for choosing either a site or a subclient from a searchable grid inside a drop-down
 * box, adding a description, and passing the result to the parent component. Every time parameters
 * are set, it loads the selection list from CoreClient according to ShowSubClient, replaces the
 * form model and disables Create. Picking a grid row stores the item in the drop-down box and
 * enables Create only when the item carries a value. Submitting copies site and subclient names
 * from the chosen item into the model and raises AddGroup, and Cancel raises CancelAddGroup. The
 * render tree is built by hand, with the drop-down body and the grid columns supplied as nested
 * render fragments.
 */
using DevExpress.Blazor;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using ParcelPrep.Web.Client.Managers;
using ParcelPrep.Web.Shared;
using ParcelPrep.Web.Shared.Models;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Net.Http.Json;
using System.Text.Json;
using System.Threading.Tasks;
using DaldeZoCore.Common.Utilities;

namespace ParcelPrep.Web.Client.Pages.Core
{
    public class AddActiveGroup : ComponentBase
    {
        #region Injectors

        [Inject] CoreClient coreClient { get; set; }

        [Inject] SessionStorageAccessor _sessionStorageAccessor { get; set; }

        [Inject] IAuthorizationService _authorizationService { get; set; }

        [Inject] IAuthenticationManager _authenticationManager { get; set; }

        #endregion

        #region Parameters

        [Parameter] public List<string> Sites { get; set; }

        [Parameter] public List<string> SubClients { get; set; }

        [Parameter] public bool ShowSubClient { get; set; }

        [Parameter] public EventCallback<PartialActiveGroupVM> AddGroup { get; set; }

        [Parameter] public EventCallback CancelAddGroup { get; set; }

        #endregion

        #region Member fields

        /// <summary>
        /// Starts as a bare instance so code that reads it before the first render gets an object,
        /// not null; the reference capture in BuildFormContent swaps in the rendered box.
        /// </summary>
        DxDropDownBox DropDownBox { get; set; } = new DxDropDownBox();
        /// <summary>
        /// Assigned only by the reference capture in BuildDropDownBody, so it stays unset until the
        /// drop-down body has rendered.
        /// </summary>
        IGrid Grid { get; set; }
        IEnumerable<SelectItemVM> GridData { get; set; }
        /// <summary>
        /// Two-way bound to the drop-down box through ValueChanged; Create and GetSelectedItemText
        /// act only when it holds a SelectItemVM.
        /// </summary>
        object Value { get; set; }
        /// <summary>
        /// Feeds the disabled attribute of the Create button and starts true, so Create is
        /// unavailable until a valid row is picked.
        /// </summary>
        bool disableCreate { get; set; } = true;
        /// <summary>
        /// Model of the EditForm; OnParametersSetAsync replaces it, which drops any description
        /// typed earlier.
        /// </summary>
        PartialActiveGroupVM PartialActiveGroupVM { get; set; } = new PartialActiveGroupVM();

        #endregion

        #region Actions

        /// <summary>
        /// Runs when the grid selection changes. BeginUpdate/EndUpdate group the value change and
        /// the closing of the drop-down into one update.
        /// </summary>
        private void GridSelectedDataItemChanged(object item)
        {
            DropDownBox.BeginUpdate();
            DropDownBox.Value = item;
            DropDownBox.HideDropDown();
            DropDownBox.EndUpdate();

            // A cleared selection (null) or an item whose Value is empty per
            // StringUtility.HasValue keeps Create disabled.
            if (item is SelectItemVM selectedItem && StringUtility.HasValue(selectedItem.Value))
            {
                disableCreate = false;
            }
            else
            {
                disableCreate = true;
            }
        }

        protected override async Task OnParametersSetAsync()
        {
            // Disabled before the await so the button cannot be used while the new list loads.
            disableCreate = true;

            List<SelectItemVM> displayList;
            // The mode chooses both the data source and the list passed to it: SubClients in
            // subclient mode, Sites otherwise.
            if (ShowSubClient)
            {
                displayList = await SubClientDisplaySelections();
            }
            else
            {
                displayList = await SiteDisplaySelections();
            }

            GridData = displayList;

            PartialActiveGroupVM = new PartialActiveGroupVM();

            await base.OnParametersSetAsync();
        }

        protected override async Task OnAfterRenderAsync(bool firstRender)
        {
            // Only on the first render does the grid get focused on, and scrolled to, an item
            // already held by the box.
            if (firstRender)
            {
                if (DropDownBox.Value is SelectItemVM selectItemValue)
                {
                    await Grid.SetFocusedDataItemAsync(selectItemValue);
                    await Grid.MakeDataItemVisibleAsync(selectItemValue);
                }
            }
        }

        private async Task<List<SelectItemVM>> SubClientDisplaySelections()
        {
            return await coreClient.GetSubClientDisplaySelections(SubClients);
        }

        private async Task<List<SelectItemVM>> SiteDisplaySelections()
        {
            return await coreClient.GetSiteDisplaySelections(Sites);
        }

        /// <summary>
        /// Gives the box its display text: the item's Text for a SelectItemVM, and an empty string
        /// for anything else, including null after clearing.
        /// </summary>
        private string QueryText(DropDownBoxQueryDisplayTextContext arg)
        {
            if (arg.Value is SelectItemVM selectItemVM)
            {
                return selectItemVM.Text;
            }

            return string.Empty;
        }

        private string GetSelectedItemText()
        {
            if (Value is SelectItemVM selectItemVM)
            {
                return selectItemVM.Text;
            }
            else
            {
                // Returns the literal word "null", not an empty string, when nothing is selected.
                return "null";
            }
        }        

        #endregion

        /// <summary>
        /// For example, subclient mode yields "Select a subclient...".
        /// </summary>
        private string GetNullTextDisplay() => $"Select a {(ShowSubClient ? "subclient" : "site")}...";

        private string GetDropDownLabelDisplay()
        {
            if (ShowSubClient)
            {
                return "Subclient";
            }
            else
            {
                return "Site";
            }
        }

        /// <summary>
        /// Handler for the form's OnSubmit; it does nothing unless Value holds a SelectItemVM.
        /// </summary>
        private async Task Create()
        {
            if (Value is not SelectItemVM selectItem)
            {
                return;
            }
            // In subclient mode the item's parent is its site: an item with Value "A" and
            // ParentValue "B" gives SiteName "B" and SubClientName "A". In site mode the same item
            // gives SiteName "A" and an empty SubClientName.
            PartialActiveGroupVM.SiteName = ShowSubClient ? selectItem.ParentValue : selectItem.Value;
            PartialActiveGroupVM.SubClientName = ShowSubClient ? selectItem.Value : string.Empty;

            await AddGroup.InvokeAsync(PartialActiveGroupVM);
        }

        private async Task Cancel()
        {
            await CancelAddGroup.InvokeAsync();
        }

        private string GetTextCaption()
        {
            if (ShowSubClient)
            {
                return "Subclient";
            }
            else
            {
                return "Site";
            }
        }

        /// <summary>
        /// Caption of the ParentText column, one level above the listed items: Site above
        /// subclients, Client above sites.
        /// </summary>
        private string GetParentTextCaption()
        {
            if (ShowSubClient)
            {
                return "Site";
            }
            else
            {
                return "Client";
            }
        }

        #region Layout

        /// <summary>
        /// The numbers passed to the builder are sequence numbers that the renderer uses to match
        /// frames between renders, so each one must stay unique and fixed at its call site.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.AddMarkupContent(0, "<style>\r\n    .templateGrid {\r\n        border-width: 0;\r\n        width: 450px;\r\n        height: 300px\r\n    }\r\n</style>\r\n");
            builder.OpenComponent<EditForm>(1);
            builder.AddAttribute(2, "Model", PartialActiveGroupVM);
            // Create is wrapped as the form's submit callback, so submitting the form runs Create.
            builder.AddAttribute(3, "OnSubmit", EventCallback.Factory.Create<EditContext>(this, Create));
            // The form content does not use the EditContext; BuildFormContent renders it from the
            // component's fields.
            builder.AddAttribute(4, "ChildContent", (RenderFragment<EditContext>)(context => BuildFormContent));
            builder.CloseComponent();
        }

        private void BuildFormContent(RenderTreeBuilder builder)
        {
            builder.OpenElement(5, "div");
            builder.AddAttribute(6, "class", "container-fluid");

            // Selection row
            builder.OpenElement(7, "div");
            builder.AddAttribute(8, "class", "row p-2");
            builder.OpenElement(9, "div");
            builder.AddAttribute(10, "class", "col");
            builder.OpenElement(11, "label");
            builder.AddAttribute(12, "for", "selectionLookup");
            builder.AddAttribute(13, "class", "form-label");
            builder.AddContent(14, GetDropDownLabelDisplay());
            builder.CloseElement();
            // The drop-down box shows the current item through QueryText and holds the grid in its
            // body template.
            builder.OpenComponent<DxDropDownBox>(16);
            builder.AddAttribute(17, "QueryDisplayText", new Func<DropDownBoxQueryDisplayTextContext, string>(QueryText));
            builder.AddAttribute(18, "DropDownWidthMode", DropDownWidthMode.ContentWidth);
            builder.AddAttribute(19, "ClearButtonDisplayMode", DataEditorClearButtonDisplayMode.Auto);
            builder.AddAttribute(20, "NullText", GetNullTextDisplay());
            builder.AddAttribute(21, "InputId", "selectionLookup");
            builder.AddAttribute(22, "SizeMode", SizeMode.Medium);
            builder.AddAttribute(23, "CssClass", "fs-6");
            builder.AddAttribute(24, "Value", Value);
            // ValueChanged writes back to Value, and ValueExpression identifies that field for the
            // form's validation plumbing.
            builder.AddAttribute(25, "ValueChanged", EventCallback.Factory.Create<object>(this, new Action<object>(value => Value = value)));
            builder.AddAttribute(26, "ValueExpression", (Expression<Func<object>>)(() => Value));
            builder.AddAttribute(27, "DropDownBodyTemplate", (RenderFragment<DropDownBoxTemplateContext>)(selectionContext => BuildDropDownBody));
            // Replaces the placeholder DropDownBox with the rendered instance so
            // GridSelectedDataItemChanged and OnAfterRenderAsync act on the real box.
            builder.AddComponentReferenceCapture(51, reference => DropDownBox = (DxDropDownBox)reference);
            builder.CloseComponent();
            builder.CloseElement();
            builder.CloseElement();

            // Description row
            builder.OpenElement(53, "div");
            builder.AddAttribute(54, "class", "row p-2");
            builder.OpenElement(55, "div");
            builder.AddAttribute(56, "class", "col");
            builder.AddMarkupContent(57, "<label class=\"form-label\">Description</label>\r\n                ");
            builder.OpenComponent<InputText>(58);
            builder.AddAttribute(59, "class", "form-control");
            builder.AddAttribute(60, "Value", PartialActiveGroupVM.Description);
            // Typed text goes straight into the model's Description, which Create then passes to
            // the parent as it stands.
            builder.AddAttribute(61, "ValueChanged", EventCallback.Factory.Create<string>(this, new Action<string>(value => PartialActiveGroupVM.Description = value)));
            builder.AddAttribute(62, "ValueExpression", (Expression<Func<string>>)(() => PartialActiveGroupVM.Description));
            builder.CloseComponent();
            builder.CloseElement();
            builder.CloseElement();

            // Button row
            builder.OpenElement(64, "div");
            builder.AddAttribute(65, "class", "row p-2");
            builder.OpenElement(66, "div");
            builder.AddAttribute(67, "class", "col");
            builder.OpenElement(68, "div");
            builder.AddAttribute(69, "class", "d-flex justify-content-end");
            builder.OpenElement(70, "button");
            builder.AddAttribute(71, "class", "m-2 btn btn-secondary text-white text-nowrap");
            // Cancel only raises CancelAddGroup; it does not touch Value or the model.
            builder.AddAttribute(72, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, Cancel));
            builder.AddContent(73, "Cancel");
            builder.CloseElement();
            builder.OpenElement(75, "button");
            builder.AddAttribute(76, "type", "submit");
            builder.AddAttribute(77, "class", "mb-2 mt-2 ml-2 btn btn-primary text-white text-nowrap");
            // Re-evaluated on every render, so the button follows changes to disableCreate from
            // GridSelectedDataItemChanged and OnParametersSetAsync.
            builder.AddAttribute(78, "disabled", disableCreate);
            builder.AddContent(79, "Create");
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();

            builder.CloseElement();
        }

        private void BuildDropDownBody(RenderTreeBuilder builder)
        {
            builder.OpenElement(28, "div");
            builder.OpenComponent<DxGrid>(29);
            builder.AddAttribute(30, "Data", GridData);
            // Rows are keyed by SelectItemVM.Value, the same property that
            // GridSelectedDataItemChanged checks before enabling Create.
            builder.AddAttribute(31, "KeyFieldName", "Value");
            builder.AddAttribute(32, "ShowSearchBox", true);
            builder.AddAttribute(33, "HighlightRowOnHover", true);
            builder.AddAttribute(34, "SearchTextParseMode", GridSearchTextParseMode.GroupWordsByAnd);
            builder.AddAttribute(35, "SelectionMode", GridSelectionMode.Single);
            builder.AddAttribute(36, "AllowSelectRowByClick", true);
            // The selected row mirrors Value, and becomes null when Value is not a SelectItemVM.
            builder.AddAttribute(37, "SelectedDataItem", Value as SelectItemVM);
            // Single selection with row-click selection means one click picks the item and closes
            // the drop-down through GridSelectedDataItemChanged.
            builder.AddAttribute(38, "SelectedDataItemChanged", EventCallback.Factory.Create<object>(this, new Action<object>(GridSelectedDataItemChanged)));
            builder.AddAttribute(39, "FocusedRowEnabled", true);
            builder.AddAttribute(40, "TextWrapEnabled", false);
            builder.AddAttribute(41, "CssClass", "templateGrid");
            builder.AddAttribute(42, "Columns", (RenderFragment)BuildGridColumns);
            builder.AddComponentReferenceCapture(50, reference => Grid = (DxGrid)reference);
            builder.CloseComponent();
            builder.CloseElement();
        }

        /// <summary>
        /// Two columns: the item's Text and its ParentText, captioned according to the current
        /// mode.
        /// </summary>
        private void BuildGridColumns(RenderTreeBuilder builder)
        {
            builder.OpenComponent<DxGridDataColumn>(43);
            builder.AddAttribute(44, "FieldName", "Text");
            builder.AddAttribute(45, "Caption", GetTextCaption());
            builder.CloseComponent();
            builder.OpenComponent<DxGridDataColumn>(47);
            builder.AddAttribute(48, "FieldName", "ParentText");
            builder.AddAttribute(49, "Caption", GetParentTextCaption());
            builder.CloseComponent();
        }

        #endregion
    }
}
