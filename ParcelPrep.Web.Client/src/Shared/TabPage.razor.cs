/*
 * A single tab whose content renders only while its enclosing TabControl holds it as ActivePage.
 * During initialization it registers itself with the cascaded parent, and its Text becomes the
 * label of its button.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using System;

namespace ParcelPrep.Web.Client.Shared;

public class TabPage : ComponentBase
{
    [Inject]
    private Managers.SessionStorageAccessor _sessionStorageAccessor { get; set; } = null!;

    [Inject]
    private Microsoft.AspNetCore.Authorization.IAuthorizationService _authorizationService { get; set; } = null!;

    [Inject]
    private Managers.IAuthenticationManager _authenticationManager { get; set; } = null!;

    [CascadingParameter]
    private TabControl? Parent { get; set; }

    [Parameter]
    public RenderFragment? ChildContent { get; set; }

    [Parameter]
    public string? Text { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // Parent is non-null here, because initialization runs before the first render and throws
        // when no parent exists.
        if (Parent!.ActivePage == this)
        {
            builder.AddContent(0, ChildContent);
        }
    }

    protected override void OnInitialized()
    {
        if (Parent == null)
        {
            // Without an enclosing TabControl there is no cascaded value, so the page fails
            // immediately instead of rendering nothing.
            throw new ArgumentNullException(nameof(Parent), "TabPage must exist within a TabControl");
        }

        // The page registers once per component instance, which adds its button to the parent's
        // strip.
        Parent.AddPage(this);

        base.OnInitialized();
    }
}
