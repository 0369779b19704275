/*
 * Renders a tab strip whose buttons come from TabPage children that register themselves. The
 * control cascades itself to its child content, and each TabPage calls AddPage while it
 * initializes. The first page to register becomes active, and clicking a button makes that page
 * active. All children are rendered inside a single pane, but each TabPage emits its content only
 * while it is the active page.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using System.Collections.Generic;

namespace ParcelPrep.Web.Client.Shared;

public class TabControl : ComponentBase
{
    [Inject]
    private Managers.SessionStorageAccessor _sessionStorageAccessor { get; set; } = null!;

    [Inject]
    private Microsoft.AspNetCore.Authorization.IAuthorizationService _authorizationService { get; set; } = null!;

    [Inject]
    private Managers.IAuthenticationManager _authenticationManager { get; set; } = null!;

    [Parameter]
    public RenderFragment? ChildContent { get; set; }

    /// <summary>
    /// Pages are kept in registration order, which sets the button order. Nothing prevents the same
    /// page from being added twice.
    /// </summary>
    private List<TabPage> Pages = new List<TabPage>();
    /// <summary>
    /// This stays null until the first page registers.
    /// </summary>
    public TabPage? ActivePage { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // Cascading the control itself is how each TabPage receives its Parent. Without this
        // wrapper, TabPage throws during initialization.
        builder.OpenComponent<CascadingValue<TabControl>>(0);
        builder.AddAttribute(1, "Value", this);
        builder.AddAttribute(2, "ChildContent", (RenderFragment)(content =>
        {
            content.OpenElement(3, "ul");
            content.AddAttribute(4, "class", "nav nav-tabs");
            content.AddAttribute(5, "id", "myTab");
            content.AddAttribute(6, "role", "tablist");
            // Pages is empty on the first pass, because the children register while this tree
            // renders. The StateHasChanged call in AddPage triggers the later render that draws
            // the buttons.
            foreach (var page in Pages)
            {
                content.OpenElement(7, "li");
                content.AddAttribute(8, "class", "nav-item");
                content.AddAttribute(9, "role", "presentation");
                content.OpenElement(10, "button");
                content.AddAttribute(11, "type", "button");
                content.AddAttribute(12, "class", "nav-link " + GetButtonClass(page));
                // Each iteration's lambda captures its own page, so every button activates its own
                // tab. The EventCallback re-renders the control afterwards.
                content.AddAttribute(13, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => ActivatePage(page)));
                content.AddContent(14, page.Text);
                content.CloseElement();
                content.CloseElement();
            }
            content.CloseElement();

            content.OpenElement(15, "div");
            content.AddAttribute(16, "class", "tab-content");
            content.OpenElement(17, "div");
            content.AddAttribute(18, "class", "tab-pane border-start border-end border-bottom active p-2");
            content.AddContent(19, ChildContent);
            content.CloseElement();
            content.CloseElement();
        }));
        builder.CloseComponent();
    }

    internal void AddPage(TabPage tabPage)
    {
        Pages.Add(tabPage);
        // Only the first registration selects a page. Pages added later leave the current
        // selection unchanged.
        if (Pages.Count == 1)
        {
            ActivePage = tabPage;
        }

        // AddPage is called from a child's OnInitialized, outside this control's own event
        // handling, so a re-render has to be requested explicitly.
        StateHasChanged();
    }

    private string GetButtonClass(TabPage page)
    {
        // This compares component instances by reference. For example, two tabs with the same Text
        // are still told apart.
        return page == ActivePage ? "active" : "";
    }

    private void ActivatePage(TabPage page)
    {
        ActivePage = page;
    }
}
