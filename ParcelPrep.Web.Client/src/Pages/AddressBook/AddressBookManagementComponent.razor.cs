/*
 * Shows a client's shipping address book, filtered by direction (from or to) and optional text,
 * and lets users mark a default address, download an import template and upload addresses. On
 * start it reads the client name from the current user's claims. Selection changes, default
 * checkbox edits, CRUD results and successful uploads all go through RefreshGrid, which rebuilds
 * the query and loader and reloads the records. A new filter only takes effect on the next
 * refresh, which also returns the table to its first page.
 */
using BlazorTable;
using BlazorTable.Interfaces;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using ParcelPrep.Web.Client.Extensions;
using ParcelPrep.Web.Client.Managers;
using ParcelPrep.Web.Client.Pages.Core;
using ParcelPrep.Web.Domain.Models;
using ParcelPrep.Web.Shared;
using System.Net.Http;
using System.Net.Http.Json;
using System.Security.Claims;
using System.Text.Json;
using DaldeZoCore.Common;
using DaldeZoCore.Common.Models;
using DaldeZoCore.Common.Utilities;

namespace ParcelPrep.Web.Client.Pages.AddressBook
{
    [Authorize(Roles = "System Administrator,Financial User,Regular")]
    public partial class AddressBookManagementComponent : ComponentBase
    {
        private DialogBase _shippingAddressUploadDialog = new DialogBase();
        private ShippingAddressUploadComponent _shippingAddressUploadComponent = new ShippingAddressUploadComponent();

        [Inject]
        private HttpClient _httpClient { get; set; }

        [Inject]
        private SessionStorageAccessor _sessionStorageAccessor { get; set; }

        [Inject]
        private IAuthorizationService _authorizationService { get; set; }

        [Inject]
        private IAuthenticationManager _authenticationManager { get; set; }

        [Inject]
        private ShippingAddressClient _shippingAddressClient { get; set; }

        [Inject]
        private ParcelPrep.Web.Shared.ToastService toast { get; set; }

        private string _clientName;
        private string _filter;
        private bool loading = false;
        private bool _filterChanged = false;

        private IEnumerable<ShippingAddressVM> _shippingAddresses = new List<ShippingAddressVM>();
        private IDataLoader<ShippingAddressVM> _shippingAddressLoader;
        private Table<ShippingAddressVM> _blazorTableShippingAddressVM;
        private AddressBookCrudComponent _addressBookCrud = new AddressBookCrudComponent();
        [Parameter] public string Type { get; set; }
        private string _selection;
        private List<SelectItemVM> _selections;

        private bool _shippingAddressRecordsFound = true;

        protected override async Task OnInitializedAsync()
        {
            // RefreshGrid sends Type, not _selection, so the first load uses the Type parameter as
            // passed, or an empty type if it is null.
            _selection = "TO";
            _selections = new List<SelectItemVM>()
            {
                new SelectItemVM(){ Value = "FROM", Text = "From" },
                new SelectItemVM(){ Value = "TO", Text = "To" }
            };
            ClaimsPrincipal currentUser = await _authenticationManager.CurrentUser();
            // Sent with every query; a null name becomes an empty string.
            _clientName = currentUser.Claims.GetCurrentUserClientName();
            await RefreshGrid();
        }
        private async Task CheckBoxChanged(bool check, ShippingAddressVM vm)
        {
            loading = true;
            // Changes the row object itself before saving, then reloads so every row matches the
            // server.
            vm.IsDefault = check;
            await _shippingAddressClient.UpdateShippingAddress(vm);
            await RefreshGrid();
            loading = false;
        }
        private async Task SelectionChanged(string value)
        {
            _selection = value;
            // Copied into Type because that is the value RefreshGrid puts in the query.
            Type = _selection;
            await RefreshGrid();
        }
        private async Task RefreshGrid()
        {
            // Only after a filter change does the table jump to its first page; the flag is then
            // cleared so later refreshes keep the current page.
            if (_shippingAddresses is not null && _filterChanged)
            {
                if (_blazorTableShippingAddressVM is not null)
                    await _blazorTableShippingAddressVM.FirstPageAsync();
                _filterChanged = false;
            }
            // For example, client "A&B" and type "TO" give "clientName=A%26B&type=TO".
            string queryString = $"clientName={Uri.EscapeDataString(_clientName ?? string.Empty)}&type={Uri.EscapeDataString(Type ?? string.Empty)}";
            if(_filter.HasValue())
            {
                queryString = $"{queryString}&filter={Uri.EscapeDataString(_filter)}";
            }
            // With a filter the filtered endpoint is used; otherwise the plain one.
            string requestUri = _filter.HasValue() ? "GetFilteredShippingAddresses" : "GetShippingAddresses";
            _shippingAddressLoader = new BaseDataLoader<ShippingAddressVM>("ShippingAddress", requestUri, queryString, _httpClient);
            // Each refresh builds a new loader and replaces the whole list with the returned
            // records.
            var shippingAddresses = await _shippingAddressLoader.LoadDataAsync(null);
            _shippingAddresses = shippingAddresses.Records;
            // False when nothing came back, which drives the empty-result display.
            _shippingAddressRecordsFound = _shippingAddresses.Any() ? true : false;
            StateHasChanged();
        }
        private async Task DownloadXLSXTemplate()
        {
            IResult result = await _shippingAddressClient.DownloadTemplateAsync();
            // A failure is only reported to the user as an error toast.
            if (!result.Succeeded)
            {
                toast.ShowToast("Could not download shipping address import template file", ToastLevel.Error);
            }
        }
        private async Task OnImportClick()
        {
            await _shippingAddressUploadDialog.ShowModal();
        }
        private async Task AfterExecuteOperation(Result result)
        {
            // Failed operations leave the grid as it was.
            if (result.Succeeded)
            {
                await RefreshGrid();
            }
        }
        private async Task AfterUpload(Result<bool> result)
        {
            if(result.Succeeded)
                await RefreshGrid();
        }
        private void OnFilterChanged(string filter)
        {
            _filter = filter;
            // Does not reload; the new filter is applied on the next RefreshGrid.
            _filterChanged = true;
        }
    }
}
