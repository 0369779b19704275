/*
 * Blazor page at /container/summary, open to three roles, that shows a site picker above a
 * container summary. On initialization it reads the "SITENAME" session value and stores it in
 * _siteName, which is passed to the summary component's SiteName parameter. When the picker raises
 * SiteChanged, SiteNameChanged replaces _siteName and requests a rerender, so the summary receives
 * the newly chosen site.
 */
using System;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using ParcelPrep.Web.Client.Managers;
using ParcelPrep.Web.Client.Pages.Container;
using ParcelPrep.Web.Client.Pages.Core;

namespace ParcelPrep.Web.Client.Pages.Reports
{
    [Authorize(Roles = "System Administrator,Financial User,Regular")]
    [Route("/container/summary")]
    public class ContainerSummary : ComponentBase
    {
        [Inject] private SessionStorageAccessor _sessionStorageAccessor { get; set; } = null!;
        [Inject] private IAuthorizationService _authorizationService { get; set; } = null!;
        [Inject] private IAuthenticationManager _authenticationManager { get; set; } = null!;


        private string _siteName;


        protected override async Task OnInitializedAsync()
        {
            var siteName = await _sessionStorageAccessor.GetValueAsync<string>("SITENAME");
            // Falls back to an empty string when nothing is stored, so the summary component never
            // receives a null SiteName.
            _siteName = siteName ?? string.Empty;
        }

        private void SiteNameChanged(string siteName)
        {
            _siteName = siteName;
            // The handler is passed as a plain Action rather than an EventCallback, so Blazor does
            // not rerender on its own; without this call the summary would keep showing the
            // previous site.
            StateHasChanged();
        }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.AddMarkupContent(0, "<h3>Container Summary</h3>\r\n\r\n");

            builder.OpenElement(1, "div");
            builder.AddAttribute(2, "class", "container-fluid");

            builder.OpenElement(3, "div");
            builder.AddAttribute(4, "class", "row p-2");
            builder.OpenComponent<SubClientComponent>(5);
            // The picker's subclient option and search box are hidden here, leaving only the site
            // selection.
            builder.AddAttribute(6, "SiteChanged", new Action<string>(SiteNameChanged));
            builder.AddAttribute(7, "ShowSubclientOption", false);
            builder.AddAttribute(8, "ShowSearch", false);
            builder.CloseComponent();
            builder.CloseElement();

            builder.AddMarkupContent(9, "\r\n    ");

            builder.OpenElement(10, "div");
            builder.AddAttribute(11, "class", "row p-2");
            builder.OpenComponent<ContainerSummaryComponent>(12);
            builder.AddAttribute(13, "SiteName", _siteName);
            builder.AddAttribute(14, "Active", true);
            builder.CloseComponent();
            builder.CloseElement();

            builder.CloseElement();
        }
    }
}
