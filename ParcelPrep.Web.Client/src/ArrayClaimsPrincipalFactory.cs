/*
 * Rebuilds the signed-in user's claims so that each account property holding a JSON array becomes
 * one claim per element instead of a single claim for the whole array.
 */
using System.Security.Claims;
using System.Text.Json;
using Microsoft.AspNetCore.Components.WebAssembly.Authentication;
using Microsoft.AspNetCore.Components.WebAssembly.Authentication.Internal;

namespace ParcelPrep.Web.Client
{
  public class ArrayClaimsPrincipalFactory<TAccount>
      : AccountClaimsPrincipalFactory<TAccount>
      where TAccount : RemoteUserAccount
  {
    public ArrayClaimsPrincipalFactory(IAccessTokenProviderAccessor accessor)
        : base(accessor)
    {
    }

    public override async ValueTask<ClaimsPrincipal> CreateUserAsync(
        TAccount account,
        RemoteAuthenticationUserOptions options)
    {
      var user = await base.CreateUserAsync(account, options);
      var identity = (ClaimsIdentity)user.Identity;

      if (account is not null)
      {
        foreach (var kvp in account.AdditionalProperties)
        {
          var name = kvp.Key;
          var value = kvp.Value;
          if (value is not null and JsonElement element)
          {
            if (element.ValueKind == JsonValueKind.Array)
            {
              // The claim the base factory made for this key is dropped first; then a "role" array
              // ["a","b"] adds two "role" claims, "a" and "b", with each element's ToString giving
              // the text.
              identity.RemoveClaim(identity.FindFirst(kvp.Key));

              var claims = element.EnumerateArray()
                  .Select(x => new Claim(kvp.Key, x.ToString()));

              identity.AddClaims(claims);
            }
          }
        }
      }

      return user;
    }
  }
}
