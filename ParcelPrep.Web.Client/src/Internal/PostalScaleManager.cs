/*
 * Links a USB postal scale, driven from JavaScript, to the Blazor pages that show weights. The C#
 * methods call JS functions and pass a reference to this instance, and JS calls back the
 * JSInvokable methods, which store device details and the latest reading. Each parsed weight is
 * pushed to every registered page component that is set and not in manual-weight mode, and the nav
 * menu is told to refresh. Components register by assigning the public component properties.
 */
using Microsoft.Extensions.Logging;
using Microsoft.JSInterop;
using ParcelPrep.Web.Client.Pages.OrderShipmentPackage;
using ParcelPrep.Web.Client.Pages.PackageCreate;
using ParcelPrep.Web.Client.Pages.PackageGroup;
using ParcelPrep.Web.Client.Pages.RateEstimateGroup;
using ParcelPrep.Web.Client.Shared;
using ParcelPrep.Web.Shared;
using System.Threading.Tasks;

namespace ParcelPrep.Web.Client.Internal;

public class PostalScaleManager
{
    private readonly ILogger<PostalScaleManager> logger;
    private readonly IJSRuntime JSRuntime;
    private readonly ToastService toastService;

    public string DeviceName { get; set; }
    public string VendorId { get; set; }
    public string ProductId { get; set; }
    public string DisplayWeight { get; set; }
    public decimal WeightInOunces { get; set; }
    public bool IsConnected { get; set; }

    /// <summary>
    /// Pages assign themselves here to get weight updates, and any that are left null are skipped.
    /// </summary>
    public NavMenu NavMenuComponent { get; set; }
    public AddPackages AddPackages { get; set; }
    public SingleRateEstimate SingleRateEstimate { get; set; }
    public PackageAttributesComponent PackageAttributesComponent { get; set; }
    public ShipmentPackageAttributes ShipmentPackageAttributesComponent { get; set; }

    public PostalScaleManager(ILogger<PostalScaleManager> logger, IJSRuntime JSRuntime, ToastService toastService)
    {
        this.logger = logger;
        this.JSRuntime = JSRuntime;
        this.toastService = toastService;
    }

    /// <summary>
    /// Called from JS with connected passed as a string; when it parses as "false", the device is
    /// opened through openDevice and a success toast is shown, while "true" or an unparseable value
    /// falls through to the error toast.
    /// </summary>
    [JSInvokable]
    public async Task ConnectToScale(string deviceName, string vendorId, string productId, string connected)
    {
        DeviceName = deviceName;
        VendorId = vendorId;
        ProductId = productId;
        if (bool.TryParse(connected, out bool isConnected))
        {
            IsConnected = isConnected;

            if (!IsConnected)
            {
                // A new DotNetObjectReference is created on each call so JS can call back into
                // this instance.
                await JSRuntime.InvokeVoidAsync("openDevice", DotNetObjectReference.Create(this));
                toastService.ShowSuccess($"{deviceName} is connected.");
                return;
            }
        }

        toastService.ShowError($"{deviceName} connection failed.");
    }

    [JSInvokable]
    public void SetScaleStatus(bool isConnected, string displayWeight, string weight)
    {
        // Connection status and display text are stored even when the weight fails to parse; only
        // WeightInOunces and the component pushes depend on the parse, which uses the current
        // culture, so "12.5" gives 12.5 ounces.
        IsConnected = isConnected;
        DisplayWeight = displayWeight;
        if (decimal.TryParse(weight, out decimal result))
        {
            WeightInOunces = result;

            if (AddPackages != null && !AddPackages.IsManualWeight)
            {
                AddPackages.ScaleStateHasChanged(WeightInOunces);
            }

            if (SingleRateEstimate != null && !SingleRateEstimate.IsManualWeight)
            {
                SingleRateEstimate.ScaleStateHasChanged(WeightInOunces);
            }

            if (PackageAttributesComponent != null && !PackageAttributesComponent.IsManualWeight)
            {
                PackageAttributesComponent.ScaleStateHasChanged(WeightInOunces);
            }

            if (ShipmentPackageAttributesComponent != null && !ShipmentPackageAttributesComponent.IsManualWeight)
            {
                ShipmentPackageAttributesComponent.ScaleStateHasChanged(WeightInOunces);
            }
        }

        // Runs on every status callback, whether or not the weight parsed.
        NavMenuComponent?.ScaleStateHasChanged();
    }

    /// <summary>
    /// Like the two methods below, this passes a fresh reference to this instance to the named JS
    /// function.
    /// </summary>
    public async Task GetDevices()
    {
        await JSRuntime.InvokeVoidAsync("getDevices", DotNetObjectReference.Create(this));
    }

    public async Task TryReconnectDevices()
    {
        await JSRuntime.InvokeVoidAsync("tryReconnectDevices", DotNetObjectReference.Create(this));
    }

    public async Task CloseDevice()
    {
        await JSRuntime.InvokeVoidAsync("forgetDevice", DotNetObjectReference.Create(this));
    }
}
