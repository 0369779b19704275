/*
 * Lists the payment methods of the account linked to the selected subclient and opens a popup for
 * adding one. Each refresh looks up the account id from the subclient name, then fetches that
 * account's payment methods. Creation, update, subclient change and search submit all lead back to
 * the same refresh.
 */
using DevExpress.Blazor;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;
using ParcelPrep.Web.Client.Internal;
using ParcelPrep.Web.Client.Managers;
using ParcelPrep.Web.Client.Pages.Core;
using ParcelPrep.Web.Domain.Models;
using ParcelPrep.Web.Domain.Models.Financials;
using DaldeZoCore.Common.Models;
using DaldeZoCore.Common.Utilities;

namespace ParcelPrep.Web.Client.Pages.Payments;

[Authorize(Roles = "System Administrator,Financial User")]
[Route("/payments/paymentmethods")]
public partial class PaymentMethods
{
    [Inject] private SessionStorageAccessor _sessionStorageAccessor { get; set; }
    [Inject] private IJSRuntime jsRuntime { get; set; }
    [Inject] private IAuthorizationService _authorizationService { get; set; }
    [Inject] private IAuthenticationManager _authenticationManager { get; set; }
    [Inject] private FinancialClient financialClient { get; set; }
    [Inject] private SubClientManager subClientManager { get; set; }
    
    List<PaymentMethodVM> paymentMethodVMs { get; set; } = new List<PaymentMethodVM>();

    private DxPopup addPaymentMethodDxPopup { get; set; }

    /// <summary>
    /// Its search's subclient name is the only input for finding the account id.
    /// </summary>
    private SubClientComponent _subClientComponent = new SubClientComponent();
    private string accountId { get; set; }
    private bool disableAddPaymentMethod { get; set; }

    public async Task OnPaymentMethodCreated()
    {
        // The popup closes first, so the refreshed list shows once the entry form is gone.
        await addPaymentMethodDxPopup.CloseAsync();
        await Refresh();
    }
    public async Task OnPaymentMethodUpdated()
    {
        await Refresh();
    }
    protected override async Task OnInitializedAsync()
    {
        addPaymentMethodDxPopup = new DxPopup();
        await Refresh();
    }

    private async void SubclientPostSubmit(ActiveGroupSearch search)
    {
        await Refresh();
    }

    private async void OnSubClientChanged(string subClientName)
    {
        await Refresh();
    }

    private async Task Refresh()
    {
        accountId = await GetAccountId();
        // With no account id, the fetch is skipped and a default result is used instead.
        var result = StringUtility.HasValue(accountId) ? await financialClient.GetBillingInfos(accountId) : new Result<List<PaymentMethodVM>>();
        // Any failed result leaves an empty list rather than the old entries.
        paymentMethodVMs = result.Succeeded ? result.Data : new List<PaymentMethodVM>();
        // Adding stays disabled until an account id is found, for example while no subclient is
        // selected.
        disableAddPaymentMethod = !StringUtility.HasValue(accountId);
        // A re-render is requested because the handlers calling this method do not request one
        // themselves.
        StateHasChanged();
    }

    private async Task<string> GetAccountId()
    {
        var result = StringUtility.HasValue(_subClientComponent.Search.SubclientName) ? await subClientManager.GetSubClientRecurlyAccount(_subClientComponent.Search.SubclientName) : new Result<string>();
        // An empty subclient name or a failed lookup both give an empty id.
        return result.Succeeded ? result.Data : string.Empty;
    }
    
    private async Task OpenPaymentMethodEntry()
    {
        await addPaymentMethodDxPopup.ShowAsync();
    }

    private async Task ClosePaymentMethodEntry()
    {
        await addPaymentMethodDxPopup.CloseAsync();
    }
}
