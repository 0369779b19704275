/*
 * Saves an auto top-up setting for one account through the API, reads it back, saves it again with
 * a new amount and reads it once more, checking that the second save updates the same record
 * rather than adding one.
 */
using System.Net.Http.Json;
using ParcelPrep.Web.Domain.Models.Financials;
using DaldeZoCore.Common.Models;

namespace ParcelPrep.Tests
{
    public class AutoTransactionSettingTests : IClassFixture<ServerFactory>
    {
        private readonly ServerFactory factory;

        public AutoTransactionSettingTests(ServerFactory factory)
        {
            this.factory = factory;
        }

        [Fact]
        public async Task SavedTopUpSettingIsReadBackAndUpdated()
        {
            var api = await this.factory.SignInAsync("Financial User");
            var setting = new AutoTransactionSettingVM { AccountId = "acct-42", BillingInfoId = "bi-7", Threshold = 50m, Amount = 200m, Enabled = true };

            var saved = await (await api.PostAsJsonAsync("AutoTransactionSetting/SaveAutoTransactionSetting", setting)).Content.ReadFromJsonAsync<Result<bool>>();
            var first = await api.GetFromJsonAsync<Result<AutoTransactionSettingVM>>("AutoTransactionSetting/GetAutoTransactionSetting?accountId=acct-42");
            setting.Amount = 300m;
            // The reply to this second save is not checked; the change is judged only by the read
            // that follows.
            await api.PostAsJsonAsync("AutoTransactionSetting/SaveAutoTransactionSetting", setting);
            var second = await api.GetFromJsonAsync<Result<AutoTransactionSettingVM>>("AutoTransactionSetting/GetAutoTransactionSetting?accountId=acct-42");

            Assert.True(saved.Succeeded && saved.Data);
            Assert.Equal(("bi-7", 50m, 200m, true), (first.Data.BillingInfoId, first.Data.Threshold, first.Data.Amount, first.Data.Enabled));
            // Equal Ids across both reads show the update reused the first record, and an Amount
            // of 300 shows the new value was kept.
            Assert.Equal((first.Data.Id, 300m), (second.Data.Id, second.Data.Amount));
        }
    }
}
