/*
 * Holds the state behind a single shipment-package view. It takes the shipment, the package and
 * the from and to addresses as parameters. Each starts as a new instance, so the markup has an
 * object even when the parent sets nothing. Three callbacks report a saved edit, a canceled edit
 * and a created full package. Session storage, authorization and authentication services are
 * injected.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using ParcelPrep.Web.Client.Managers;
using ParcelPrep.Web.Client.Pages.Common;
using ParcelPrep.Web.Domain.Models.OrderShipmentPackages;
using ParcelPrep.Web.Domain.Models.OrderShipments;
using ParcelPrep.Web.Shared.Models;

namespace ParcelPrep.Web.Client.Pages.OrderShipmentPackage
{
    [Authorize(Roles = "System Administrator,Financial User,Regular")]
    public partial class SingleShipmentPackage
    {
        [Parameter]
        public OrderShipmentVM OrderShipment { get; set; } = new OrderShipmentVM();
        [Parameter]
        public OrderShipmentPackageVM ShipmentPackage { get; set; } = new OrderShipmentPackageVM();
        [Parameter]
        public FromShippingAddress ShipmentFromShippingAddress { get; set; } = new FromShippingAddress();
        [Parameter]
        public ToShippingAddress ShipmentToShippingAddress { get; set; } = new ToShippingAddress();
        [Parameter]
        public EventCallback OnShipmentPackageEditSaved { get; set; }
        [Parameter]
        public EventCallback OnShipmentPackageEditCanceled { get; set; }
        [Parameter]
        public EventCallback<CreatePackageResponse> OnFullPackageCreated { get; set; }
        [Inject]
        private SessionStorageAccessor _sessionStorageAccessor { get; set; } = null!;
        [Inject]
        private IAuthorizationService _authorizationService { get; set; } = null!;
        [Inject]
        private IAuthenticationManager _authenticationManager { get; set; } = null!;
        /// <summary>
        /// This instance is owned by the component and is created once per component instance,
        /// separate from the parameters above.
        /// </summary>
        private CreateShipmentPackage createShipmentPackage = new CreateShipmentPackage();
    }
}
