/*
 * Policy name constants in "read:" form for PII and weather.
 */
namespace ParcelPrep.Web.Shared
{
    public static class PolicyTypes
    {
        public const string CanReadPII = "read:PII";
        public const string CanReadWeather = "read:weather";
    }
}
