/*
 * Wraps an injected HttpClient for the "user/" endpoints, one call per user operation. The paths
 * are relative, so they resolve against the client's BaseAddress. Each method sends its request
 * and deserializes the body without checking the status code. The returned Result body therefore
 * has to carry success or failure.
 */
using DaldeZoCore.Common.Models;
using ParcelPrep.Web.Domain.Models;
using ParcelPrep.Web.Domain.Models.Infrastructure;

namespace ParcelPrep.Web.Client
{
  public class UsersClient
  {
    private readonly HttpClient httpClient;

    public UsersClient(HttpClient httpClient)
    {
      this.httpClient = httpClient;
    }

    public async Task<Result> CreateUser(UserVM.Edit userCreationRequest)
    {
      var response = await httpClient.PostAsJsonAsync("user/CreateUser", userCreationRequest);
      return await response.Content.ReadFromJsonAsync<Result>();
    }
    public async Task<IResult<UserVM.Edit>> GetUserById(string userId)
    {
      var response = await httpClient.GetAsync("user/GetUserById?UserId=" + userId);
      return await response.Content.ReadFromJsonAsync<Result<UserVM.Edit>>();
    }
    public async Task<Result> UpdateUser(UserVM.Edit userEditRequest)
    {
      // Building JsonContent and then calling PutAsync serializes the request body the same way
      // PutAsJsonAsync would.
      var content = JsonContent.Create(userEditRequest);
      var response = await httpClient.PutAsync("user/UpdateUser", content);
      return await response.Content.ReadFromJsonAsync<Result>();
    }
    public async Task<Result> BlockOrUnblockUser(string userId)
    {
      // The bare id is sent as a JSON string body. The endpoint toggles the user's state, so this
      // one call either blocks or unblocks.
      var content = JsonContent.Create(userId);
      var response = await httpClient.PutAsync("user/BlockOrUnblockUser", content);
      return await response.Content.ReadFromJsonAsync<Result>();
    }

    public async Task<PaginatedResult<UserVM.Index>> GetAllUsers(int page = 0)
    {
      // The page goes into the route path. For example, GetAllUsers(2) requests "user/GetUsers/2",
      // and omitting the argument requests page 0.
      var response = await httpClient.GetAsync($"user/GetUsers/{page}");
      return await response.Content.ReadFromJsonAsync<PaginatedResult<UserVM.Index>>();
    }

    public async Task<IResult> InviteUser(string email)
    {
      var response = await httpClient.PostAsJsonAsync("user/SendUserInviteEmail", email);

      // We handle status codes on the front end for email invites. For example - if email has already been invited
      return await response.Content.ReadFromJsonAsync<Result>();
    }

    public async Task<IResult> DeleteUser(string userId)
    {
      var response = await httpClient.DeleteAsync("user/DeleteUser/" + userId);
      return await response.Content.ReadFromJsonAsync<Result>();
    }
  }
}
