using System.Net.Http.Json;
using Microsoft.Extensions.DependencyInjection;
using ParcelPrep.Reports.Data.Interfaces;
using ParcelPrep.Reports.Data.Models;
using ParcelPrep.Web.Domain.Models.OrderShipments;
using ParcelPrep.Web.Domain.Models.Orders;
using DaldeZoCore.Common.Models;

namespace ParcelPrep.Tests
{
    public class OrdersTests : IClassFixture<ServerFactory>
    {
        private readonly ServerFactory factory;

        public OrdersTests(ServerFactory factory)
        {
            this.factory = factory;
        }

        [Fact]
        public async Task OrderCreatedWithAShipmentIsReadBack()
        {
            using (var scope = this.factory.Services.CreateScope())
            {
                var client = await this.factory.Get<IClientRepository>(scope).InsertAsync(new Client { Name = "OrdersCo", IsPublished = true });
                var site = await this.factory.Get<ISiteRepository>(scope).InsertAsync(new Site { FkClientId = client.Id, Name = "OrdersSite", IsPublished = true, TimeZone = "Eastern Standard Time" });
                await this.factory.Get<ISubClientRepository>(scope).InsertAsync(new SubClient { FkSiteId = site.Id, Name = "OrdersSub", IsPublished = true, TimeZone = "Eastern Standard Time" });
            }

            var api = await this.factory.SignInAsync("Regular", "OrdersCo", "OrdersSite", "OrdersSub");
            var request = new OrderRequest { ClientName = "OrdersCo", SiteName = "OrdersSite", SubClientName = "OrdersSub", StartDate = DateTime.UtcNow.AddDays(-1), EndDate = DateTime.UtcNow.AddDays(1) };
            request.Order = new OrderVM { OrderNumber = "PO-1001", Title = "Brochures", ClientName = "OrdersCo", SiteName = "OrdersSite", SubClientName = "OrdersSub" };

            var created = await Read<OrderResponse>(await api.PostAsJsonAsync("orders/CreateAsync", request));
            var orderId = (await Read<OrderResponse>(await api.PostAsJsonAsync("orders/GetAllBySubClientNameAsync", request))).Data.Orders.Single().Id;
            var shipment = await Read<OrderShipmentResponse>(await api.PostAsJsonAsync("ordershipments/CreateAsync", new OrderShipmentRequest
            {
                OrderId = orderId, ClientName = "OrdersCo", SiteName = "OrdersSite", SubClientName = "OrdersSub",
                OrderShipment = new OrderShipmentVM { OrderId = orderId, ClientName = "OrdersCo", SiteName = "OrdersSite", SubClientName = "OrdersSub", OrderShipmentNumber = "PO-1001-1", ToName = "Ann Lee", Quantity = 1 },
            }));
            var order = await Read<OrderResponse>(await api.PostAsJsonAsync("orders/GetAllByIdAsync", new OrderRequest { Id = orderId }));
            var shipments = await api.GetFromJsonAsync<Result<List<OrderShipmentVM>>>($"ordershipments/GetAllByOrderIdAsync?orderId={orderId}");

            Assert.True(created.Succeeded && created.Data.IsSuccessful);
            Assert.True(shipment.Data.IsSuccessful);
            Assert.Equal("PO-1001", order.Data.Order.OrderNumber);
            Assert.Equal("PO-1001-1", Assert.Single(shipments.Data).OrderShipmentNumber);
        }

        private static async Task<Result<T>> Read<T>(HttpResponseMessage response)
        {
            return await response.Content.ReadFromJsonAsync<Result<T>>();
        }
    }
}
