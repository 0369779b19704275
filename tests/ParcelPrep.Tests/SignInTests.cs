/*
 * Checks that the API returns 401 to a call without a token and accepts one issued by the
 * factory's sign-in authority.
 */
using System.Net;

namespace ParcelPrep.Tests
{
    public class SignInTests : IClassFixture<ServerFactory>
    {
        private readonly ServerFactory factory;

        public SignInTests(ServerFactory factory)
        {
            this.factory = factory;
        }

        [Fact]
        public async Task ApiRefusesAnonymousCallsAndServesTheStandInsToken()
        {
            var anonymous = await this.factory.CreateClient().GetAsync("user/DoesUserHaveClaim?value=read:PII");
            var signedIn = await this.factory.SignInAsync("System Administrator");

            Assert.Equal(HttpStatusCode.Unauthorized, anonymous.StatusCode);
            // A body of "false" rather than a 401 shows the token was accepted, while the claim
            // check for read:PII comes out negative for this sign-in.
            Assert.Equal("false", await signedIn.GetStringAsync("user/DoesUserHaveClaim?value=read:PII"));
        }
    }
}
