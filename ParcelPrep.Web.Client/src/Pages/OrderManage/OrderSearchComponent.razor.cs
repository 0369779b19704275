/*
 * Shows a DevExpress combo box for picking one order from the parent's list and reports each pick
 * or clear back to the parent. The parent supplies both the list and the current selection.
 * Changes come back only through the two callbacks, so the parent must update SearchOrder itself
 * for the box to show the new value.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using DevExpress.Blazor;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using ParcelPrep.Web.Client.Managers;
using ParcelPrep.Web.Domain.Models.Orders;

namespace ParcelPrep.Web.Client.Pages.OrderManage;

public class OrderSearchComponent : ComponentBase
{
    [Parameter]
    public string CssClass { get; set; } = string.Empty;
    [Parameter]
    public IEnumerable<OrderVM> OrderData { get; set; }
    [Parameter]
    public OrderVM SearchOrder { get; set; }
    [Parameter]
    public EventCallback<OrderVM> OrderSearchValueChanged { get; set; }
    [Parameter]
    public EventCallback OrderSearchValueCleared { get; set; }
    [Inject]
    private SessionStorageAccessor _sessionStorageAccessor { get; set; }
    [Inject]
    private IAuthorizationService _authorizationService { get; set; }
    [Inject]
    private IAuthenticationManager _authenticationManager { get; set; }

    /// <summary>
    /// Builds the "OrderNumber - Title" display text, or an empty string when the value is null or
    /// not an OrderVM.
    /// </summary>
    private string QueryText(DevExpress.Blazor.DropDownBoxQueryDisplayTextContext arg)
    {
        var customer = arg.Value as OrderVM;
        return customer == null ? string.Empty : customer.OrderNumber + " - " + customer.Title;
    }

    /// <summary>
    /// The sequence numbers are fixed literals so that Blazor's diffing matches the same attribute
    /// on every render, and each number must stay unique within its builder.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder __builder)
    {
        __builder.OpenComponent<DxComboBox<OrderVM, OrderVM>>(0);
        __builder.AddAttribute(1, "Data", OrderData);
        __builder.AddAttribute(2, "Value", SearchOrder);
        // This expression names the bound property for the component, alongside the Value and
        // ValueChanged pair.
        __builder.AddAttribute(3, "ValueExpression", (Expression<Func<OrderVM>>)(() => SearchOrder));
        __builder.AddAttribute(4, "ValueChanged", EventCallback.Factory.Create<OrderVM>(this, value => ValueChanged(value)));
        __builder.AddAttribute(5, "SearchMode", ListSearchMode.AutoSearch);
        // Typing "10" keeps only rows whose text begins with "10".
        __builder.AddAttribute(6, "SearchFilterCondition", ListSearchFilterCondition.StartsWith);
        // The placeholders follow the column order below, so order 1042 with title "Boxes" shows
        // as "1042 - Boxes".
        __builder.AddAttribute(7, "EditFormat", "{0} - {1}");
        __builder.AddAttribute(8, "NullText", "Search for an order...");
        __builder.AddAttribute(9, "ClearButtonDisplayMode", DataEditorClearButtonDisplayMode.Auto);
        __builder.AddAttribute(10, "AllowUserInput", false);
        __builder.AddAttribute(11, "SizeMode", SizeMode.Large);
        __builder.AddAttribute(12, "CssClass", CssClass);
        __builder.AddAttribute(13, "DropDownWidthMode", DropDownWidthMode.EditorWidth);
        __builder.AddAttribute(14, "Columns", (RenderFragment)(columnsBuilder =>
        {
            columnsBuilder.OpenComponent<DxListEditorColumn>(15);
            columnsBuilder.AddAttribute(16, "FieldName", nameof(OrderVM.OrderNumber));
            columnsBuilder.AddAttribute(17, "Caption", "Order Number");
            columnsBuilder.AddAttribute(18, "Width", "150");
            columnsBuilder.CloseComponent();
            columnsBuilder.OpenComponent<DxListEditorColumn>(19);
            columnsBuilder.AddAttribute(20, "FieldName", nameof(OrderVM.Title));
            columnsBuilder.AddAttribute(21, "Caption", "Description");
            columnsBuilder.CloseComponent();
        }));
        __builder.CloseComponent();
    }

    /// <summary>
    /// A null value comes from clearing the box and raises the cleared callback; any real order
    /// goes to the changed callback.
    /// </summary>
    private async void ValueChanged(OrderVM value)
    {
        if (value == null)
        {
            await OrderSearchValueCleared.InvokeAsync();
        }
        else
        {
            await OrderSearchValueChanged.InvokeAsync(value);
        }
    }
}
