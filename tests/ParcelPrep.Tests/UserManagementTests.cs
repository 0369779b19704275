/*
 * Creates a user through the API as an administrator, finds its id on the first page of the user
 * list, reads it back by id, then blocks it and reads it again to confirm the block.
 */
using System.Net.Http.Json;
using DaldeZoCore.Common.Models;
using ParcelPrep.Web.Domain.Models;
using ParcelPrep.Web.Domain.Models.Infrastructure;

namespace ParcelPrep.Tests
{
    public class UserManagementTests : IClassFixture<ServerFactory>
    {
        private readonly ServerFactory factory;

        public UserManagementTests(ServerFactory factory)
        {
            this.factory = factory;
        }

        [Fact]
        public async Task CreatedUserIsReadBackAndBlocked()
        {
            var api = await this.factory.SignInAsync("System Administrator");
            var user = new UserVM.Edit { Email = "new.user@example.com", FullName = "New User", Role = "Financial User", ClientName = "ACME", SiteName = "ALL", SubClientName = "ALL" };

            var created = await (await api.PostAsJsonAsync("user/CreateUser", user)).Content.ReadFromJsonAsync<Result>();
            // Only page 1 is fetched, so the new user must appear on it for Single to find the id.
            var page = await api.GetFromJsonAsync<PaginatedResult<UserVM.Index>>("user/GetUsers/1");
            var userId = page.Data.Single(u => u.Email == user.Email).UserId;
            var readBack = (await api.GetFromJsonAsync<Result<UserVM.Edit>>($"user/GetUserById?UserId={userId}")).Data;
            // The user id alone is sent as the JSON body of the block request.
            var blocked = await (await api.PutAsJsonAsync("user/BlockOrUnblockUser", userId)).Content.ReadFromJsonAsync<Result>();

            Assert.True(created.Succeeded, string.Join(";", created.Messages));
            Assert.Equal(("New User", "Financial User", "ACME"), (readBack.FullName, readBack.Role, readBack.ClientName));
            Assert.True(blocked.Succeeded);
            // The user is fetched again after blocking, so this checks the stored state rather
            // than the block call's own result.
            Assert.True((await api.GetFromJsonAsync<Result<UserVM.Edit>>($"user/GetUserById?UserId={userId}")).Data.Blocked);
        }
    }
}
