/*
 * Wraps a browser-side JavaScript module for session storage. The module is imported on first use,
 * and every get, set, remove and clear call goes through it by function name. The constants are
 * shared key names for stored values. Disposing releases the module reference only if the module
 * was ever imported.
 */
using Microsoft.JSInterop;

namespace ParcelPrep.Web.Client.Managers
{
    public class SessionStorageAccessor : IAsyncDisposable
    {
        public const string SiteNameKey = "SITENAME";
        public const string SiteNamesKey = "SITENAMES";
        public const string SubclientNameKey = "SUBCLIENT";
        public const string SubclientsNameKey = "SUBCLIENTS";
        public const string IsSystemRates = "ISSYSTEMRATE";
        public const string LastManifestTime = "LASTMANIFESTTIME";
        public const string RateGroupType = "RATEGROUPTYPE";
        public const string RateGroupClient = "RATEGROUPCLIENT";

        private readonly IJSRuntime _jsRuntime;
        /// <summary>
        /// The default Lazy starts with IsValueCreated false and its Value is never read before
        /// WaitForReference replaces it. That flag serves only as an "imported yet" marker.
        /// </summary>
        private Lazy<IJSObjectReference> _accessorJsRef = new();

        public SessionStorageAccessor(IJSRuntime jsRuntime)
        {
            _jsRuntime = jsRuntime;
        }

        private async Task WaitForReference()
        {
            if (_accessorJsRef.IsValueCreated is false)
            {
                IJSObjectReference module = await _jsRuntime.InvokeAsync<IJSObjectReference>(
                                                "import", "/js/SessionStorageAccessor.js");
                // A Lazy built from an existing value reports IsValueCreated as true, so later
                // calls skip the import.
                _accessorJsRef = new(module);
            }
        }

        public async ValueTask DisposeAsync()
        {
            if (_accessorJsRef.IsValueCreated)
            {
                await _accessorJsRef.Value.DisposeAsync();
            }
        }

        public async Task<T> GetValueAsync<T>(string key)
        {
            await WaitForReference();
            // T must be deserializable from whatever the module's get function returns for the
            // key.
            return await _accessorJsRef.Value.InvokeAsync<T>("get", key);
        }

        public async Task SetValueAsync<T>(string key, T value)
        {
            await WaitForReference();
            await _accessorJsRef.Value.InvokeVoidAsync("set", key, value);
        }

        public async Task Clear()
        {
            await WaitForReference();
            await _accessorJsRef.Value.InvokeVoidAsync("clear");
        }

        public async Task RemoveAsync(string key)
        {
            await WaitForReference();
            await _accessorJsRef.Value.InvokeVoidAsync("remove", key);
        }
    }
}
