/*
 * Shows the packages of one order shipment in a grid and handles editing, deleting, label download
 * and label printing for each row. Parameters set by the parent trigger a package reload through
 * the client and a mapping of the shipment into from and to address models. Edit and delete first
 * copy the chosen row into shared state. The edit popup or the confirm dialog then reads that
 * state. After each change the component invokes RefreshOrderShipment and reloads its rows. The
 * many small predicates turn package and shipment fields into button states, dimension text and
 * status badge classes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AutoMapper;
using Microsoft.AspNetCore.Components;
using DevExpress.Blazor;
using ParcelPrep.Web.Domain.Models.OrderShipmentPackages;
using ParcelPrep.Web.Domain.Models.OrderShipments;
using ParcelPrep.Web.Client.Internal;
using ParcelPrep.Web.Client.Pages.Core;
using ParcelPrep.Web.Shared.Models;
using Microsoft.AspNetCore.Components.Web;
using DaldeZoCore.Common.Utilities;
using static DaldeZoCore.ParcelPrepExtensions.Constants;
using ParcelPrep.Web.Shared;
using System.Threading.Tasks;
using ParcelPrep.Web.Client.Pages.Common;

namespace ParcelPrep.Web.Client.Pages.OrderManage
{
    public partial class OrderShipmentPackageDetails: ComponentBase
    {
        /// <summary>
        /// Built once in the constructor with three maps, so no mapper needs to be injected.
        /// </summary>
        private IMapper mapper;
        /// <summary>
        /// The edit popup and the delete dialog are created in the constructor, so the methods
        /// below can call them before markup references replace them.
        /// </summary>
        private DxPopup orderShipmentPackageDxPopup;
        private DialogBase confirmDeleteDxPopup;
        [Inject]
        private PackageManager packageManager { get; set; }

        [Inject]
        private OrderShipmentPackageClient orderShipmentPackageClient { get; set; }

        [Inject]
        private ToastService toastService { get; set; }

        [Parameter]
        public OrderShipmentVM OrderShipment { get; set; }

        [Parameter]
        public EventCallback<OrderShipmentVM> RefreshOrderShipment { get; set; }
        /// <summary>
        /// Starts as a fresh grid instance, so the property is never null before rendering.
        /// </summary>
        IGrid Grid { get; set; } = new DxGrid();

        [Parameter]
        public IEnumerable<OrderShipmentPackageVM> Data { get; set; }
        /// <summary>
        /// The row copy picked for edit or delete. DeleteOrderShipmentPackage reads it when the
        /// dialog is confirmed, so it must be set by DeleteOrderShipmentPackageAsync first.
        /// </summary>
        private OrderShipmentPackageVM orderShipmentPackage { get; set; }
        // The package the edit popup shows; a package picked for deletion does not build the form.
        private OrderShipmentPackageVM editOrderShipmentPackage { get; set; }

        /// <summary>
        /// Both address models are remapped from OrderShipment each time parameters are set.
        /// </summary>
        private FromShippingAddress shipmentFromShippingAddress { get; set; }
        private ToShippingAddress shipmentToShippingAddress { get; set; }

        private string base64Zpl { get; set; }
        private string packageContainerType { get; set; }
        /// <summary>
        /// Created inline, so Print, DownloadPDF's sibling paths and PrintLabelOnFullPackageCreated
        /// share one printer helper.
        /// </summary>
        private PrintLabel printLabel { get; set; } = new PrintLabel();
        public OrderShipmentPackageDetails()
        {
            // The package-to-package map gives edit and delete a separate copy, so form changes do
            // not touch the grid row until the data is reloaded. The shipment maps fill the two
            // address types from matching shipment members.
            var config = new MapperConfiguration(mapperConfig =>
            {
                mapperConfig.CreateMap<OrderShipmentPackageVM, OrderShipmentPackageVM>();
                mapperConfig.CreateMap<OrderShipmentVM, FromShippingAddress>();
                mapperConfig.CreateMap<OrderShipmentVM, ToShippingAddress>();
            });

            mapper = config.CreateMapper();

            orderShipmentPackageDxPopup = new DxPopup();
            confirmDeleteDxPopup = new DialogBase();
        }


        protected override void OnAfterRender(bool firstRender)
        {
            if (firstRender)
            {
                // Subscribed only on the first render, so repeated renders do not attach the
                // delete handler more than once.
                confirmDeleteDxPopup.OnModalSubmit += DeleteOrderShipmentPackage;
            }
            
        }
        /// <summary>
        /// Lets a parent reload this grid without passing new parameters.
        /// </summary>
        public async Task RefreshGrid()
        {
            await GetShipmentPackages();
        }

        protected override async Task OnParametersSetAsync()
        {
            // Packages load before the address mapping, so both run on every parameter change.
            await GetShipmentPackages();
            shipmentFromShippingAddress = mapper.Map<FromShippingAddress>(OrderShipment);
            shipmentToShippingAddress =  mapper.Map<ToShippingAddress>(OrderShipment);
            await base.OnParametersSetAsync();

        }

        private async Task GetShipmentPackages()
        {
            // With no shipment the current Data stays as it is and no request is sent.
            if (OrderShipment == null)
                return;
            // A null shipment Id becomes 0 through GetValueOrDefault, and that 0 is the id
            // requested.
            var getOrderShipmentPackagesResult = await this.orderShipmentPackageClient.GetOrderShipmentPackages(OrderShipment.Id!.GetValueOrDefault());
            // A failed result leaves the grid empty rather than showing stale rows.
            Data = getOrderShipmentPackagesResult.Succeeded
                       ? getOrderShipmentPackagesResult.Data!
                       : Enumerable.Empty<OrderShipmentPackageVM>();
        }

        private async Task UpdateOrderShipmentPackageAsync(OrderShipmentPackageVM orderShipmentPackageVM)
        {
            // The popup only opens when the copy is not null, and editOrderShipmentPackage then
            // points at the same copy.
            orderShipmentPackage = mapper.Map<OrderShipmentPackageVM>(orderShipmentPackageVM);
            if (orderShipmentPackage != null)
            {
                editOrderShipmentPackage = orderShipmentPackage;
                await this.orderShipmentPackageDxPopup.ShowAsync();
            }
        }

        private async Task DeleteOrderShipmentPackageAsync(OrderShipmentPackageVM orderShipmentPackageVM)
        {
            // This only stores the copy and opens the confirm dialog. The deletion runs from the
            // dialog's OnModalSubmit event.
            orderShipmentPackage = mapper.Map<OrderShipmentPackageVM>(orderShipmentPackageVM);
            if (orderShipmentPackage != null)
            {
                await this.confirmDeleteDxPopup.ShowModal();
            }
        }

        /// <summary>
        /// Runs as the dialog's submit event handler and deletes the package stored in
        /// orderShipmentPackage. On failure the first server message is shown, or a generic text
        /// when there are no messages. The parent refresh and reload run after every outcome.
        /// </summary>
        private async void DeleteOrderShipmentPackage()
        {
            var deleteShipmentPackageResult = await orderShipmentPackageClient.DeleteOrderShipmentPackage(orderShipmentPackage);
            if (deleteShipmentPackageResult.Succeeded)
            {
                await GetShipmentPackages();
                toastService.ShowSuccess("Package deleted.");
            }
            else if (!deleteShipmentPackageResult.Succeeded && deleteShipmentPackageResult.Messages.Any())
            {
                toastService.ShowError(deleteShipmentPackageResult.Messages.FirstOrDefault() ?? "");
            }
            else
            {
                toastService.ShowError("Delete package failed.");
            }
            await RefreshOrderShipment.InvokeAsync(OrderShipment);
            await GetShipmentPackages();
        }


        /// <summary>
        /// Closes the popup first, then lets the parent refresh the shipment before this grid
        /// reloads its rows.
        /// </summary>
        private async Task OrderShipmentPackageEditSaved()
        {
            await this.orderShipmentPackageDxPopup.CloseAsync();
            await RefreshOrderShipment.InvokeAsync(OrderShipment);
            await GetShipmentPackages();
        }

        private async Task OrderShipmentPackageEditCanceled()
        {
            await this.orderShipmentPackageDxPopup.CloseAsync();
        }


        private async Task DownloadPDF(OrderShipmentPackageVM orderShipmentPackage)
        {
            // For PDF output the raw Zpl text is Base64-encoded. Otherwise Base64Label is passed
            // as is. The value is only used in the non-FIRST_CLASS branch when Base64Label has a
            // value.
            string zpl = orderShipmentPackage.OutputLabelType == "PDF"
                        ? StringUtility.ConvertToBase64(orderShipmentPackage.Zpl)
                        : orderShipmentPackage.Base64Label;
            // FIRST_CLASS labels are always fetched as stored labels by package id, whatever the
            // label fields hold.
            if (orderShipmentPackage.ServiceType == "FIRST_CLASS")
            {
                await packageManager.DownloadStoredLabel(orderShipmentPackage.OrderShipmentPackageId);
            }
            else
            {
                if (StringUtility.HasValue(orderShipmentPackage.Base64Label))
                {
                    await packageManager.DownloadPDFByZpl(zpl, orderShipmentPackage.TrackingNumber, orderShipmentPackage.PackageContainerType);
                }
                else
                {
                    await packageManager.DownloadStoredLabel(orderShipmentPackage.OrderShipmentPackageId);
                }

            }
        }

        private async Task Print(OrderShipmentPackageVM orderShipmentPackage)
        {
            var zpl = orderShipmentPackage.Base64Label ?? string.Empty;
            var packageContainerType = orderShipmentPackage.PackageContainerType ?? string.Empty;
            // Example: a FIRST_CLASS package with OutputLabelType "PDF" fails both tests and takes
            // the else branch, printing through PrintPdf64 with its tracking number and
            // PackageIdCosmos. A ZPL or non-FIRST_CLASS package prints the Base64 label with its
            // container type. In both branches, a missing Base64Label falls back to streaming by
            // package id.
            if (orderShipmentPackage.OutputLabelType == "ZPL"
                    || orderShipmentPackage.ServiceType != "FIRST_CLASS")
            {
                if (StringUtility.HasValue(orderShipmentPackage.Base64Label))
                {
                    await printLabel.Print(zpl, packageContainerType);
                }
                else
                {
                    await printLabel.PrintPdf64ByStream(orderShipmentPackage.OrderShipmentPackageId);
                }
            }
            else
            {
                if (StringUtility.HasValue(orderShipmentPackage.Base64Label))
                {
                    await printLabel.PrintPdf64(zpl, orderShipmentPackage.TrackingNumber, orderShipmentPackage.PackageIdCosmos);
                }
                else
                {
                    await printLabel.PrintPdf64ByStream(orderShipmentPackage.OrderShipmentPackageId);
                }
            }
        }

        private string GetLengthDisplay(OrderShipmentPackageVM orderShipmentPackage)
        {
            // Flat-rate containers show zero, formatted with two decimals in the current culture,
            // for example "0.00", instead of the stored length.
            if (PackageContainerTypeConstants.IsPackageContainerTypeFlatRate(orderShipmentPackage.PackageContainerType))
            {
                return 0m.ToString("N2");
            }
            else
            {
                return orderShipmentPackage.Length;
            }
        }

        private string GetWidthDisplay(OrderShipmentPackageVM orderShipmentPackage)
        {
            if (PackageContainerTypeConstants.IsPackageContainerTypeFlatRate(orderShipmentPackage.PackageContainerType))
            {
                return 0m.ToString("N2");
            }
            else
            {
                return orderShipmentPackage.Width;
            }
        }

        private string GetHeightDisplay(OrderShipmentPackageVM orderShipmentPackage)
        {
            // Height is also zeroed for SOFT_PACK, which width and length do not do.
            if (PackageContainerTypeConstants.IsPackageContainerTypeFlatRate(orderShipmentPackage.PackageContainerType) ||
                orderShipmentPackage.PackageContainerType == "SOFT_PACK")
            {
                return 0m.ToString("N2");
            }
            else
            {
                return orderShipmentPackage.Height;
            }
        }

        private bool UpdatePackageDisabled(OrderShipmentPackageVM orderShipmentPackage)
        {
            // Editing is blocked while the shipment is PROCESSING, once a tracking number exists
            // without a label error, or for a FIRST_CLASS package that has a cost above zero.
            return OrderShipment.OrderShipmentStatus == "PROCESSING" ||
                    (StringUtility.HasNoValue(orderShipmentPackage.ErrorLabelMessage) && StringUtility.HasValue(orderShipmentPackage.TrackingNumber)) ||
                    (orderShipmentPackage.ServiceType == "FIRST_CLASS" && orderShipmentPackage.Cost > 0);

        }

        private bool DeletePackageDisabled(OrderShipmentPackageVM orderShipmentPackage)
        {
            // Any one of these blocks deletion: the package is manifested, it is FIRST_CLASS, the
            // shipment is PROCESSING, or the shipment has either integration id.
            return orderShipmentPackage.Manifested ||
                    orderShipmentPackage.ServiceType == "FIRST_CLASS" ||
                    OrderShipment.OrderShipmentStatus == "PROCESSING" ||
                    OrderShipment.IntegrationParentId.HasValue ||
                    OrderShipment.IntegrationRecordId.HasValue;
        }

        private bool DownloadPackageLabelDisabled(OrderShipmentPackageVM orderShipmentPackage)
        {
            // && binds tighter than ||, so this reads as four alternatives. Example: a package
            // processed four days ago with a valid tracking number is still disabled, because more
            // than 3 days have passed since ProcessedDate in UTC.
            return StringUtility.HasValue(orderShipmentPackage.ErrorLabelMessage) ||
                    StringUtility.HasNoValue(orderShipmentPackage.TrackingNumber) && orderShipmentPackage.ServiceType != "FIRST_CLASS" ||
                    orderShipmentPackage.ServiceType == "FIRST_CLASS" && orderShipmentPackage.Cost == 0 ||
                    (orderShipmentPackage.ProcessedDate.HasValue && (DateTime.UtcNow - orderShipmentPackage.ProcessedDate.Value).TotalDays > 3);
        }

        private bool PrintLabelDisabled(OrderShipmentPackageVM orderShipmentPackage)
        {
            // A zero cost, a missing container type, or a processed date more than three days old
            // disables printing.
            return orderShipmentPackage.Cost == 0 || StringUtility.HasNoValue(orderShipmentPackage.PackageContainerType) ||
                     (orderShipmentPackage.ProcessedDate.HasValue && (DateTime.UtcNow - orderShipmentPackage.ProcessedDate.Value).TotalDays > 3);
        }

        private string GetShipmentPackageStatus(OrderShipmentPackageVM orderShipmentPackage)
        {

            // && binds first, so the badge is green for a tracking number with no error, or for
            // FIRST_CLASS with a positive cost. Example: a tracking number plus an error message,
            // on a non-FIRST_CLASS package, falls through to the red badge.
            if (StringUtility.HasValue(orderShipmentPackage.TrackingNumber) &&
                StringUtility.HasNoValue(orderShipmentPackage.ErrorLabelMessage) ||
                orderShipmentPackage.ServiceType == "FIRST_CLASS" &&
                orderShipmentPackage.Cost > 0
                )
            {
                return "rounded-pill bg-success";
            }
            else if (StringUtility.HasValue(orderShipmentPackage.ErrorLabelMessage))
            {
                return "rounded-pill bg-danger";
            }
            else if (StringUtility.HasNoValue(orderShipmentPackage.PackageIdCosmos))
            {
                // With no error and no PackageIdCosmos the badge is light. Otherwise it is white.
                return "rounded-pill bg-light";
            }

            return "rounded-pill bg-white";
        }

        /// <summary>
        /// Runs after a package is created from the popup. It closes the popup and refreshes the
        /// parent and the grid before printing the returned label. A ZPL response prints with an
        /// empty container type. Any other output type goes to PrintPdf64 with the response's
        /// tracking number and package id.
        /// </summary>
        private async Task PrintLabelOnFullPackageCreated(CreatePackageResponse response)
        {
            await this.orderShipmentPackageDxPopup.CloseAsync();
            await RefreshOrderShipment.InvokeAsync(OrderShipment);
            await GetShipmentPackages();

            if (response.OutputLabelType == "ZPL")
            {
                await printLabel.Print(response.Base64, string.Empty);
            }
            else
            {
                await printLabel.PrintPdf64(response.Base64, response.TrackingNumber, response.PackageId);
            }
        }

        private string GetStatusTooltipText(OrderShipmentPackageVM orderShipmentPackage)
        {
            // The tooltip shows the label error text, or an empty string when the package has no
            // error.
            if (StringUtility.HasValue(orderShipmentPackage.ErrorLabelMessage))
            {
                return orderShipmentPackage?.ErrorLabelMessage;
            }
            return string.Empty;
        }
    }
}
