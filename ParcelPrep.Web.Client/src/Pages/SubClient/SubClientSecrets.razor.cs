/*
 * Shows a sub-client's integration connections (UPS, USPS, FedEx, PrintSmith) and lets the user
 * open a setup form for each, test it, remove it or configure it. GetConnections stores the active
 * search, and RefreshConnections loads that sub-client's connections into four per-type fields.
 * The pop-up methods stamp a type and sub-client name onto the matching field before passing it to
 * the shared connection form. Removal takes two steps: a Disconnect method records the id and
 * opens a confirmation popup, then ConfirmDeleteConnectionAsync removes that id and reloads. The
 * pop-up, refresh, PrintSmith test and configuration methods all read currentSearch, so
 * GetConnections must run first.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Configuration;
using ParcelPrep.Web.Client.Internal;
using ParcelPrep.Web.Client.Managers;
using ParcelPrep.Web.Client.Pages.Core;
using ParcelPrep.Web.Domain.Models;
using ParcelPrep.Web.Shared;
using System.Security.Claims;
using DevExpress.Blazor;
using DaldeZoCore.ParcelPrepExtensions.Models.Integration;

namespace ParcelPrep.Web.Client.Pages.SubClient;


[Authorize(Roles = "System Administrator,Financial User,Regular")]
[Route("/secrets")]
public partial class SubClientSecrets : ComponentBase 
{
    [Inject] SessionStorageAccessor _sessionStorageAccessor { get; set; }
    [Inject] IAuthorizationService _authorizationService { get; set; }
    [Inject] public IntegrationManager Integration {  get; set; }
    [Inject] IAuthenticationManager _authenticationManager { get; set; }
    /// <summary>
    /// Holds the last successful load; a failed load leaves it and the per-type fields unchanged.
    /// </summary>
    List<IntegrationConnectionVM> connections;
    /// <summary>
    /// Set only by GetConnections; supplies the sub-client name that later calls send.
    /// </summary>
    ActiveGroupSearch currentSearch;

    [Inject] IntegrationConfigurationClient integrationConfigurationClient { get; set; }
    public IntegrationConnectionVM Form { get; set; } = new IntegrationConnectionVM();
    SubClientComponent subclientComponent = new SubClientComponent();

    //integration
    IntegrationConnectionVM PrintSmithConnection = new IntegrationConnectionVM();
    /// <summary>
    /// RefreshConnections replaces each of these with the stored connection of its type, or with a
    /// new empty object. A null Id therefore means not connected, and the test and disconnect
    /// methods turn it into 0.
    /// </summary>
    IntegrationConnectionVM FedExConnection = new IntegrationConnectionVM();
    IntegrationConnectionVM UpsConnection = new IntegrationConnectionVM();
    IntegrationConnectionVM UspsConnection = new IntegrationConnectionVM();

    SubClientConnectionForm subClientConnectionForm = new SubClientConnectionForm();
    [Inject] public SubClientManager SubClientManager { set; get; }
    private DialogBase dialog = new DialogBase();
    /// <summary>
    /// Being async void, this returns before the load finishes, and it does not await
    /// RefreshConnections.
    /// </summary>
    public async void GetConnections(ActiveGroupSearch search)
    {
        currentSearch = search;
        RefreshConnections();
    }

    public async Task PopUpPrintSmithForm()
    {
        // The modal is awaited before the fields are set, so the form gets its values after the
        // dialog opens.
        await dialog.ShowModal();
        // This type string must match the "Psv" filter in RefreshConnections, or a saved
        // PrintSmith connection will not be found again.
        PrintSmithConnection.Type = "Psv";
        PrintSmithConnection.SubClientName = currentSearch.SubclientName;


        subClientConnectionForm.SetUpForm(PrintSmithConnection);
    }

    public async Task PopUpFedExForm()
    {
        await dialog.ShowModal();
        FedExConnection.Type = "FedEx";
        FedExConnection.SubClientName = currentSearch.SubclientName;

        subClientConnectionForm.SetUpForm(FedExConnection);
    }
    public async Task PopUpUpsForm()
    {
        await dialog.ShowModal();
        UpsConnection.Type = "UPS";
        UpsConnection.SubClientName = currentSearch.SubclientName;

        subClientConnectionForm.SetUpForm(UpsConnection);
    }
    public async Task PopUpUspsForm()
    {
        await dialog.ShowModal();
        UspsConnection.Type = "USPS";
        UspsConnection.SubClientName = currentSearch.SubclientName;

        subClientConnectionForm.SetUpForm(UspsConnection);
    }

    public async void RefreshConnections()
    {
        var getConnectionsResult = await Integration.GetConnections(currentSearch.SubclientName);
        if(getConnectionsResult.Succeeded)
        {
            connections = getConnectionsResult.Data;
            // FirstOrDefault keeps only the first match when several connections share a type. The
            // ?? fallback keeps the field non-null when none matches.
            UpsConnection = connections.Where(x => x.Type == "UPS").FirstOrDefault() ?? new IntegrationConnectionVM();
            UspsConnection = connections.Where(x => x.Type == "USPS").FirstOrDefault() ?? new IntegrationConnectionVM();
            FedExConnection = connections.Where(x => x.Type == "FedEx").FirstOrDefault() ?? new IntegrationConnectionVM();
            PrintSmithConnection = connections.Where(x => x.Type == "Psv").FirstOrDefault() ?? new IntegrationConnectionVM();

            // The PrintSmith base URL comes from the configuration client, not from the stored
            // connection. It is written onto whichever object was chosen above, including a new
            // empty one.
            PrintSmithConnection.BaseUrl = await integrationConfigurationClient.GetIntegrationBaseUrlForSubClient(currentSearch.SubclientName, IntegrationType.PrintSmith);
            // The load ends after an await inside async void, so nothing re-renders the page
            // unless this call does.
            StateHasChanged();
        } 

    }
    DxPopup confirmDxPopup = new DxPopup();

    [Inject] public ToastService Toast { get; set; }
    private async Task TestUpsConnection()
    {
        await TestConnection(UpsConnection.Id.GetValueOrDefault());
    }

    private async Task TestUspsConnection()
    {
        await TestConnection(UspsConnection.Id.GetValueOrDefault());
    }

    /// <summary>
    /// There are two levels of failure: Succeeded reports whether the call worked, and Data reports
    /// the test result. Both failures show the same message. Only PrintSmith passes a base URL; the
    /// other tests use the empty default.
    /// </summary>
    private async Task TestConnection(int id, string baseUrl = "")
    {
        var testConnectionResult = await Integration.TestConnection(id, baseUrl);

        if(testConnectionResult.Succeeded)
        {
            if(testConnectionResult.Data)
            {
                Toast.ShowSuccess("Connection tested successfully");
            }
            else
            {
                Toast.ShowError("Connection test has failed");
            }
        }
        else
        {
            Toast.ShowError("Connection test has failed");
        }
    }

    private async Task TestFedExConnection()
    {
        await TestConnection(FedExConnection.Id.GetValueOrDefault());
    }

    private async Task TestPrintSmithConnection()
    {
        // The URL is fetched again here rather than read from PrintSmithConnection.BaseUrl.
        string baseUrl = await integrationConfigurationClient.GetIntegrationBaseUrlForSubClient(currentSearch.SubclientName, IntegrationType.PrintSmith);
        await TestConnection(PrintSmithConnection.Id.GetValueOrDefault(), baseUrl);
    }

    /// <summary>
    /// This is shared state between the Disconnect methods and ConfirmDeleteConnectionAsync. The
    /// last Disconnect call before confirming decides which connection is removed.
    /// </summary>
    int selectedConnectionId;
    private async Task DisconnectUpsConnection()
    {
        selectedConnectionId = UpsConnection.Id.GetValueOrDefault();
        await confirmDxPopup.ShowAsync();
    }

    private async Task DisconnectUspsConnection()
    {
        selectedConnectionId = UspsConnection.Id.GetValueOrDefault();
        await confirmDxPopup.ShowAsync();
    }

    private async Task DisconnectFedExConnection()
    {
        selectedConnectionId = FedExConnection.Id.GetValueOrDefault();
        await confirmDxPopup.ShowAsync();
    }

    private async Task DisconnectPrintSmithConnection()
    {
        selectedConnectionId = PrintSmithConnection.Id.GetValueOrDefault();
        await confirmDxPopup.ShowAsync();
    }

    public async Task ConfirmDeleteConnectionAsync()
    {
        // When the removal fails, no toast is shown, but the list still reloads.
        var removeResult = await Integration.RemoveConnection(selectedConnectionId);
        if(removeResult.Succeeded)
        {
            Toast.ShowSuccess("Connection removed successfully");
        }
        // RefreshConnections is async void and is not awaited, so the popup may close before the
        // reload ends.
        RefreshConnections();
        await confirmDxPopup.CloseAsync();
    }

    public void Subclient_Changed(string subclient)
    {
        Form.SubClientName = subclient;
    }

    DialogBase integrationConfigurationDialog = new DialogBase();

    /// <summary>
    /// Cancel and Save both only close the dialog and persist nothing here.
    /// </summary>
    async Task OnCancelConfiguration()
    {
        await integrationConfigurationDialog.CloseModal();
    }

    async Task OnSaveConfiguration()
    {
        await integrationConfigurationDialog.CloseModal();
    }

    string subClientName { get; set; }
    IntegrationType integrationType { get; set; }
    // A new key for each opening: the dialog's body stays rendered while hidden, and the
    // configuration loads once, so each opening builds it afresh for the picked sub-client.
    object configurationKey { get; set; } = new object();
    /// <summary>
    /// Sub-client, type and key are set before the modal is shown, so the dialog body gets the new
    /// values. ShowModal is not awaited.
    /// </summary>
    async Task OpenIntegrationConfiguration(IntegrationType integrationType)
    {
        subClientName = currentSearch.SubclientName;
        this.integrationType = integrationType;
        configurationKey = new object();
        integrationConfigurationDialog.ShowModal();
    }


}
