/*
 * Renders a heading and a CreatePackageComponent, handing it a CreatePackageRequest as its Request
 * parameter. The request starts empty; when the route carries a text segment, OnInitializedAsync
 * rebuilds it from that text with StringUtility.ConvertFromFromBase64 and then JSON
 * deserialization, before the first render uses it. A reference to the rendered child is kept in a
 * field.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using ParcelPrep.Web.Client.Managers;
using ParcelPrep.Web.Shared.Models;
using System.Text.Json;
using System.Threading.Tasks;
using DaldeZoCore.Common.Utilities;

namespace ParcelPrep.Web.Client.Pages.PackageCreate
{
    /// <summary>
    /// Only users in one of these three roles can reach either route; the second route binds its
    /// trailing segment to Text.
    /// </summary>
    [Authorize(Roles = "System Administrator,Financial User,Regular")]
    [Route("/package/createpackage")]
    [Route("/package/createpackage/{text}")]
    public class SinglePackage : ComponentBase
    {
        #region SERVICES

        [Inject]
        private SessionStorageAccessor _sessionStorageAccessor { get; set; }

        [Inject]
        private IAuthorizationService _authorizationService { get; set; }

        [Inject]
        private IAuthenticationManager _authenticationManager { get; set; }

        #endregion SERVICES

        #region FIELDS

        /// <summary>
        /// Overwritten by the rendered child instance through the reference capture in
        /// BuildRenderTree.
        /// </summary>
        private CreatePackageComponent createPackage = new CreatePackageComponent();
        private CreatePackageRequest createPackageRequest = new CreatePackageRequest();

        #endregion FIELDS

        #region URL BINDED

        [Parameter]
        public string Text { get; set; }

        #endregion URL BINDED

        #region METHODS

        protected override async Task OnInitializedAsync()
        {
            // Text is null on the route without a segment, so the empty default request is kept.
            if (Text != null)
            {
                var ppRequestSerialized = StringUtility.ConvertFromFromBase64(Text);
                createPackageRequest = JsonUtility<CreatePackageRequest>.Deserialize(ppRequestSerialized, (JsonSerializerOptions)null);
            }
        }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.AddMarkupContent(0, "<h3>Create Package</h3>\r\n\r\n");
            // The sequence numbers are fixed literals so Blazor's diffing matches the same frames
            // on every render.
            builder.OpenComponent<CreatePackageComponent>(1);
            builder.AddAttribute(2, "Request", createPackageRequest);
            builder.AddComponentReferenceCapture(3, value => createPackage = (CreatePackageComponent)value);
            builder.CloseComponent();
        }

        #endregion METHODS
    }
}
