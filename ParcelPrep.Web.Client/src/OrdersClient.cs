/*
 * A generic client for order-style endpoints. T is the request type and ResponseType is the Data
 * type inside each Result. Every operation picks a route prefix from T with GetRoute, posts the
 * request as JSON to that prefix plus an action name, and reads the body as Result<ResponseType>.
 * All operations except CopyAsync replace a null body with a new Result. The route depends only on
 * T, so one instance serves one endpoint group. A T that GetRoute does not match gives an empty
 * prefix, and the path then starts with a slash.
 */
using System.Net.Http.Json;
using DaldeZoCore.Common.Models;

namespace ParcelPrep.Web.Client
{
    public class OrdersClient<T, ResponseType>
    {
        private readonly HttpClient httpClient;
        private readonly ILogger<T> logger;

        public OrdersClient(HttpClient httpClient, ILogger<T> logger)
        {
            this.httpClient = httpClient;
            this.logger = logger;
        }

        public async Task<Result<ResponseType>> CreateAsync(T request)
        {
            var route = GetRoute(request);
            // For example, with T as OrderRequest this posts to orders/CreateAsync. With T as
            // OrderShipmentRequest it posts to ordershipments/CreateAsync.
            var response = await httpClient.PostAsJsonAsync($"{route}/CreateAsync", request);
            var result = await response.Content.ReadFromJsonAsync<Result<ResponseType>>();
            return result ?? new Result<ResponseType>();
        }

        public async Task<Result<ResponseType>> UpdateAsync(T request)
        {
            var route = GetRoute(request);
            var response = await httpClient.PostAsJsonAsync($"{route}/UpdateAsync", request);
            var result = await response.Content.ReadFromJsonAsync<Result<ResponseType>>();
            return result ?? new Result<ResponseType>();
        }

        public async Task<Result<ResponseType>> DeleteAsync(T request)
        {
            var route = GetRoute(request);
            var response = await httpClient.PostAsJsonAsync($"{route}/DeleteAsync", request);
            var result = await response.Content.ReadFromJsonAsync<Result<ResponseType>>();
            return result ?? new Result<ResponseType>();
        }

        public async Task<Result<ResponseType>> CopyAsync(T request)
        {
            var route = GetRoute(request);
            var response = await httpClient.PostAsJsonAsync($"{route}/CopyAsync", request);
            var result = await response.Content.ReadFromJsonAsync<Result<ResponseType>>();
            return result;
        }

        public async Task<Result<ResponseType>> GetByIdAsync(T request)
        {
            var route = GetRoute(request);
            // The method posts to the GetAllByIdAsync action. Every action in this class,
            // including reads and deletes, uses POST with the request as the body.
            var response = await httpClient.PostAsJsonAsync($"{route}/GetAllByIdAsync", request);
            var result = await response.Content.ReadFromJsonAsync<Result<ResponseType>>();
            return result ?? new Result<ResponseType>();
        }

        public async Task<Result<ResponseType>> GetAllBySubClientNameAsync(T request)
        {
            var route = GetRoute(request);
            var response = await httpClient.PostAsJsonAsync($"{route}/GetAllBySubClientNameAsync", request);
            var result = await response.Content.ReadFromJsonAsync<Result<ResponseType>>();
            return result ?? new Result<ResponseType>();
        }

        public async Task<Result<ResponseType>> ShipAsync(T request)
        {
            var route = GetRoute(request);
            var response = await httpClient.PostAsJsonAsync($"{route}/ShipAsync", request);
            var result = await response.Content.ReadFromJsonAsync<Result<ResponseType>>();
            return result ?? new Result<ResponseType>();
        }

        /// <summary>
        /// Compares only the short type name and ignores the namespace, so any type named
        /// OrderRequest gives orders and any named OrderShipmentRequest gives ordershipments. Any
        /// other name gives an empty string. The request argument itself is never read.
        /// </summary>
        private string GetRoute(T request)
        {
            string route;
            var typeName = typeof(T).Name;
            if (typeName.Equals(typeof(Domain.Models.Orders.OrderRequest).Name))
            {
                route = "orders";
            }
            else if (typeName.Equals(typeof(Domain.Models.OrderShipments.OrderShipmentRequest).Name))
            {
                route = "ordershipments";
            }
            else
            {
                route = string.Empty;
            }
            return route;
        }
    }
}
