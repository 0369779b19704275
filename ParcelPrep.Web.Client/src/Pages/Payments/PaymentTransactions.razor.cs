/*
 * Backs a payment-transactions page: for the selected site and sub-client it resolves an account
 * id, loads that account's transactions for a date range into the grid, and fetches its automatic
 * transaction setting. A sub-client search submit drives Refresh, which runs only when site and
 * sub-client are set and the date range has no error. Editing the range runs validation through an
 * EditContext, whose error message then blocks refreshing. Choosing another sub-client clears all
 * loaded state. The add-transaction and auto-setting popups reload data after a save.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using ParcelPrep.Web.Client.Internal;
using ParcelPrep.Web.Client.Pages.Core;
using ParcelPrep.Web.Domain.Models;
using ParcelPrep.Web.Domain.Models.Financials;
using ParcelPrep.Web.Shared.Models;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using DaldeZoCore.Common.Utilities;

namespace ParcelPrep.Web.Client.Pages.Payments
{
    [Authorize(Roles = "System Administrator,Financial User")]
    [Route("/payments/paymenttransactions")]
    public partial class PaymentTransactions
    {
        [Inject]
        private FinancialClient financialClient { get; set; } = null!;
        [Inject]
        private SubClientManager subClientManager { get; set; } = null!;

        private DevExpress.Blazor.DxGrid? grid { get; set; } = new();

        /// <summary>
        /// Its Search supplies the SiteName and SubclientName read by ShouldRefresh, GetAccountId
        /// and LoadGridData, which all assume it is non-null.
        /// </summary>
        private SubClientComponent? _subClientComponent = new SubClientComponent();

        /// <summary>
        /// Empty means no account was resolved; both action buttons are disabled in that case, and
        /// the value is passed to every financialClient call.
        /// </summary>
        private string accountId { get; set; } = null!;

        private Microsoft.AspNetCore.Components.Forms.EditContext? daysDateRangeEditContext { get; set; } = null!;
        /// <summary>
        /// Written by ValidateDateRange; any non-empty value makes ShouldRefresh return false.
        /// </summary>
        private string? ErrorMessage { get; set; } = null!;

        private List<PaymentTransactionVM> data = new List<PaymentTransactionVM>();
        private DaysDateRange dateRange { get; set; } = new DaysDateRange();

        private DevExpress.Blazor.DxPopup? addPaymentTransactionDxPopup { get; set; } = null!;
        private DevExpress.Blazor.DxPopup? editAutoTransactionSetupDxPopup { get; set; } = null!;

        private bool dateRangeIsValid { get; set; } = true;
        private bool disablePaymentTransactionEntry { get; set; } = false!;
        private bool disableAutoPaymentEdit { get; set; } = false!;
        /// <summary>
        /// True only while LoadGridData is waiting for transactions.
        /// </summary>
        private bool panelVisible { get; set; } = false!;

        private AutoTransactionSettingVM currentAutoTransactionSettingVM { get; set; } = new();

        protected override async Task OnInitializedAsync()
        {
            // Binding the context to dateRange makes field edits raise OnFieldChanged; Dispose
            // detaches this handler.
            daysDateRangeEditContext = new EditContext(dateRange);

            daysDateRangeEditContext.OnFieldChanged += OnDateRangeFieldChanged;

            addPaymentTransactionDxPopup = new DevExpress.Blazor.DxPopup();
            // Both actions stay disabled until a Refresh resolves an account.
            disablePaymentTransactionEntry = true;
            disableAutoPaymentEdit = true;
        }
        public void Dispose()
        {
            Console.WriteLine("Dispose Called");

            if (daysDateRangeEditContext is not null)
            {
                daysDateRangeEditContext.OnFieldChanged -= OnDateRangeFieldChanged;
            }
        }

        private async void SubclientPostSubmit(ActiveGroupSearch search)
        {
            await Refresh();
        }

        /// <summary>
        /// Clears results, account and setting, so nothing from the previous sub-client stays
        /// actionable until the next search submit.
        /// </summary>
        private async void OnSubClientChanged(string subClientName)
        {
            data = new List<PaymentTransactionVM>();
            disablePaymentTransactionEntry = true;
            disableAutoPaymentEdit = true;
            accountId = string.Empty;
            currentAutoTransactionSettingVM = new();
            this.StateHasChanged();
        }

        private async Task Refresh()
        {
            // When skipping, actions are disabled and the setting reset, but the grid data and
            // accountId from the last load are kept.
            if (!ShouldRefresh())
            {
                disablePaymentTransactionEntry = true;
                disableAutoPaymentEdit = true;
                currentAutoTransactionSettingVM = new();
            }
            else
            {
                // The account id must be resolved first, because both LoadGridData and
                // GetAutoTransactionSetting pass accountId.
                accountId = await GetAccountId();

                await LoadGridData();

                disablePaymentTransactionEntry = accountId.HasValue() ? false : true;
                disableAutoPaymentEdit = accountId.HasValue() ? false : true;


                var setting = await financialClient.GetAutoTransactionSetting(accountId);

                // A failed lookup leaves a blank setting rather than the previous sub-client's
                // one.
                currentAutoTransactionSettingVM = setting.Succeeded ? setting.Data : new();
            }

            this.StateHasChanged();
        }

        private async Task<string> GetAccountId()
        {
            // With no sub-client name a default result is used, and the method then returns an
            // empty string unless that result reports success.
            var result = _subClientComponent!.Search.SubclientName.HasValue() ? await subClientManager.GetSubClientRecurlyAccount(_subClientComponent.Search.SubclientName) : new();

            return result.Succeeded ? result.Data : string.Empty;
        }

        private bool ShouldRefresh()
        {
            // Site, sub-client and a clear date-range error must all hold.
            return _subClientComponent!.Search.SiteName.HasValue()
               && _subClientComponent.Search.SubclientName.HasValue()
               && ErrorMessage.HasNoValue();
        }

        private void OnDateRangeFieldChanged(object? sender, FieldChangedEventArgs e)
        {
            ValidateDateRange();
        }

        private void ValidateDateRange()
        {
            // Both values are reset and then overwritten by the tuple the range's own validation
            // returns.
            dateRangeIsValid = false;
            ErrorMessage = string.Empty;

            (dateRangeIsValid, ErrorMessage) = dateRange.ValidateDaysRange();

            Console.WriteLine($"Valid: {dateRangeIsValid}: Start: {dateRange.StartDate}: End {dateRange.EndDate}");

            // A re-render is requested only for an invalid range, so the error appears.
            if (!dateRangeIsValid)
            {
                this.StateHasChanged();
            }
        }

        /// <summary>
        /// Maps a status to a pill badge class by exact, case-sensitive match: "declined" gives
        /// "badge rounded-pill bg-danger", while "Declined" or an unknown status falls to
        /// "badge-light".
        /// </summary>
        private string SetStatusCss(string status)
        {
            string css = string.Empty;

            switch (status)
            {
                case ("void"):
                    css = "bg-dark";
                    break;
                case ("success"):
                    css = "bg-success";
                    break;
                case ("scheduled"):
                    css = "bg-secondary";
                    break;
                case ("processing"):
                    css = "bg-primary";
                    break;
                case ("pending"):
                    css = "bg-info";
                    break;
                case ("declined"):
                    css = "bg-danger";
                    break;
                case ("chargeback"):
                    css = "bg-light";
                    break;
                default:
                    css = "badge-light";
                    break;
            }

            return $"badge rounded-pill {css}";
        }

        private async Task OpenPaymentTransactionEntry()
        {
            await addPaymentTransactionDxPopup!.ShowAsync();
        }

        private async Task OnPaymentTransactionCanceled()
        {
            await addPaymentTransactionDxPopup!.CloseAsync();
        }

        /// <summary>
        /// The popup closes before the reload, so the grid picks up the new transaction.
        /// </summary>
        private async Task OnPaymentTransactionCreated()
        {
            await addPaymentTransactionDxPopup!.CloseAsync();

            await Refresh();
        }

        private async Task OpenAutomaticPaymentConfigurationEdit()
        {
            await editAutoTransactionSetupDxPopup!.ShowAsync();
        }

        private async Task OnEditAutoTransactionSettingsCanceled()
        {
            await editAutoTransactionSetupDxPopup!.CloseAsync();
        }

        /// <summary>
        /// Only the setting is reloaded here; the grid data is left as it was.
        /// </summary>
        private async Task OnEditAutoTransactionSettingsSaved()
        {
            await editAutoTransactionSetupDxPopup!.CloseAsync();

            var setting = await financialClient.GetAutoTransactionSetting(accountId);

            currentAutoTransactionSettingVM = setting.Succeeded ? setting.Data : new();

        }

        private async Task LoadGridData()
        {
            panelVisible = true;
            // Renders the loading panel before the await.
            this.StateHasChanged();
            // The range covers whole local days: the start is midnight of StartDate, and the end
            // is next-day midnight minus one tick, i.e. 23:59:59.9999999 on EndDate; both are then
            // converted to UTC.
            var result = await financialClient.GetPaymentTransactions(_subClientComponent?.Search.SiteName ?? string.Empty,
                                                                      accountId,
                                                                      dateRange.StartDate.Date.ToUniversalTime(),
                                                                      dateRange.EndDate.Date.AddDays(1).AddTicks(-1).ToUniversalTime());

            // A failed call empties the grid rather than keeping old rows.
            data = result.Succeeded ? result.Data : new();
            // No re-render is requested here; Refresh calls StateHasChanged after the setting
            // loads.
            panelVisible = false;

        }


    }
}
