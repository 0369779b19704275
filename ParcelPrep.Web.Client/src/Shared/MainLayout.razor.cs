/*
 * Builds the application shell directly as a render tree: a logo bar, a sidebar that hosts
 * NavMenu, a toast component, and a main area with an environment label, the login display and the
 * routed page body. The sidebar's CSS class is read from configuration once the component
 * initializes. Its inline width follows a flag that NavMenu sets through a callback, which
 * switches the sidebar between its normal width and a narrow icon-only width.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.Extensions.Configuration;
using System.Security.Claims;
using System.Threading.Tasks;

namespace ParcelPrep.Web.Client.Shared;

public class MainLayout : LayoutComponentBase
{
    [Inject]
    private IConfiguration Configuration { get; set; } = null!;

    [Inject]
    private Managers.SessionStorageAccessor _sessionStorageAccessor { get; set; } = null!;

    [Inject]
    private Microsoft.AspNetCore.Authorization.IAuthorizationService _authorizationService { get; set; } = null!;

    [Inject]
    private Managers.IAuthenticationManager _authenticationManager { get; set; } = null!;

    /// <summary>
    /// This default applies until OnInitializedAsync runs, and it stays when configuration has no
    /// "LeftNavClass" entry.
    /// </summary>
    private string SideBarClass = "sidebar";

    private bool _iconMenuActive { get; set; }
    /// <summary>
    /// When active, the sidebar is pinned to 80px wide. Otherwise the value is null, so Blazor
    /// leaves out the style attribute and the stylesheet decides the width.
    /// </summary>
    private string IconMenuCssClass => _iconMenuActive ? "width: 80px;" : null;

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "page");
        builder.AddMarkupContent(2, "<div class=\"parcelprep-logo ps-3 navbar\"><a class=\"navbar-brand\" href=\"#\"><img class=\"img-fluid\" src=\"images/parcelprep-logo.png\" alt=\"ParcelPrep Logo\"></a></div>");

        builder.OpenElement(3, "div");
        builder.AddAttribute(4, "class", SideBarClass);
        builder.AddAttribute(5, "style", IconMenuCssClass);
        builder.OpenComponent<NavMenu>(6);
        // NavMenu reports toggles through this callback. Because the EventCallback is bound to
        // this layout, the layout re-renders after ToggleIconMenu, and the style attribute picks
        // up the new width.
        builder.AddAttribute(7, "ShowIconMenu", EventCallback.Factory.Create<bool>(this, ToggleIconMenu));
        builder.CloseComponent();
        builder.CloseElement();

        builder.OpenComponent<Pages.Core.ToastBase>(8);
        builder.CloseComponent();

        builder.OpenElement(9, "main");
        builder.OpenElement(10, "div");
        builder.AddAttribute(11, "class", "top-row px-4 auth");
        builder.OpenElement(12, "div");
        builder.AddAttribute(13, "class", "flex-grow-1");
        builder.OpenElement(14, "span");
        builder.AddAttribute(15, "class", "me-2");
        builder.OpenElement(16, "b");
        // The label is looked up on every render. A missing key yields null, and the bold element
        // then renders empty.
        builder.AddContent(17, Configuration["TopBarEnvironmentName"]);
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
        builder.OpenComponent<LoginDisplay>(18);
        builder.CloseComponent();
        builder.CloseElement();

        builder.OpenElement(19, "article");
        builder.AddAttribute(20, "class", "content px-4 mb-3");
        // Body is the content of the current routed page, placed inside the article.
        builder.AddContent(21, Body);
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
    }

    protected override async Task OnInitializedAsync()
    {
        // If the key is missing, the value falls back to the same "sidebar" default.
        SideBarClass = Configuration["LeftNavClass"] ?? "sidebar";
    }

    protected void ToggleIconMenu(bool iconMenuActive)
    {
        // An explicit StateHasChanged is not needed, because this method is reached through an
        // EventCallback that already triggers a re-render.
        _iconMenuActive = iconMenuActive;
    }
}
