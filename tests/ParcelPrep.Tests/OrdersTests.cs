/*
 * Drives the order flow through the API as a Regular user signed in for one client, site and
 * sub-client. One test creates an order, adds a shipment and a package, ships the shipment, and
 * reads back the order and shipment statuses. The other test imports an invoice offered by the
 * PrintSmith listing, then imports it again and checks that the second pass adds no order. Each
 * test seeds its records through repositories in a scope that closes before the first API call.
 * Read turns each response body into a Result of the expected type.
 */
using System.Net.Http.Json;
using Microsoft.Extensions.DependencyInjection;
using ParcelPrep.Reports.Data.Interfaces;
using ParcelPrep.Reports.Data.Models;
using ParcelPrep.Web.Domain.Models.OrderIntegrations;
using ParcelPrep.Web.Domain.Models.OrderShipmentPackages;
using ParcelPrep.Web.Domain.Models.OrderShipments;
using ParcelPrep.Web.Domain.Models.Orders;
using DaldeZoCore.Common.Models;
using DaldeZoCore.ParcelPrepExtensions.Models.Integration;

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
        public async Task OrderWithAShipmentAndAPackageIsShipped()
        {
            using (var scope = this.factory.Services.CreateScope())
            {
                var client = await this.factory.Get<IClientRepository>(scope).InsertAsync(new Client { Name = "OrdersCo", IsPublished = true });
                var site = await this.factory.Get<ISiteRepository>(scope).InsertAsync(new Site { FkClientId = client.Id, Name = "OrdersSite", IsPublished = true, TimeZone = "Eastern Standard Time" });
                await this.factory.Get<ISubClientRepository>(scope).InsertAsync(new SubClient { FkSiteId = site.Id, Name = "OrdersSub", IsPublished = true, TimeZone = "Eastern Standard Time" });
            }

            // The sign-in is for a Regular user scoped to the names just seeded, and the request
            // reuses them. Its date window, a day either side of now, takes in the order created
            // below.
            var api = await this.factory.SignInAsync("Regular", "OrdersCo", "OrdersSite", "OrdersSub");
            var request = new OrderRequest { ClientName = "OrdersCo", SiteName = "OrdersSite", SubClientName = "OrdersSub", StartDate = DateTime.UtcNow.AddDays(-1), EndDate = DateTime.UtcNow.AddDays(1) };
            request.Order = new OrderVM { OrderNumber = "PO-1001", Title = "Brochures", ClientName = "OrdersCo", SiteName = "OrdersSite", SubClientName = "OrdersSub" };

            var created = await Read<OrderResponse>(await api.PostAsJsonAsync("orders/CreateAsync", request));
            // The new order's id is found by listing the sub-client's orders in that window.
            // Single holds only while OrdersSub has this one order.
            var orderId = (await Read<OrderResponse>(await api.PostAsJsonAsync("orders/GetAllBySubClientNameAsync", request))).Data.Orders.Single().Id;
            // The shipment response is not read; its id comes from the order's shipment list
            // below.
            await api.PostAsJsonAsync("ordershipments/CreateAsync", new OrderShipmentRequest
            {
                OrderId = orderId, ClientName = "OrdersCo", SiteName = "OrdersSite", SubClientName = "OrdersSub",
                OrderShipment = new OrderShipmentVM { OrderId = orderId, ClientName = "OrdersCo", SiteName = "OrdersSite", SubClientName = "OrdersSub", OrderShipmentNumber = "PO-1001-1", ToName = "Ann Lee", Quantity = 1 },
            });
            var shipmentId = (await api.GetFromJsonAsync<Result<List<OrderShipmentVM>>>($"ordershipments/GetAllByOrderIdAsync?orderId={orderId}")).Data.Single().Id.Value;
            // Lists shipments by sub-client name with an empty OrderShipments list. The assert
            // compares the response's OrderShipment with the id found above.
            var bySubClient = await Read<OrderShipmentResponse>(await api.PostAsJsonAsync("ordershipments/GetAllBySubClientNameAsync", new OrderShipmentRequest { SubClientName = "OrdersSub", OrderShipments = new() }));
            // The package is USPS GROUND_ADVANTAGE, WeightInOunces 24, 10 by 8 by 4. The result's
            // data is the new package id, which is asserted to be above zero.
            var package = await Read<int>(await api.PostAsJsonAsync("OrderShipmentPackage/CreateOrderShipmentPackage", new OrderShipmentPackageVM
            {
                OrderShipmentId = shipmentId, ClientName = "OrdersCo", SiteName = "OrdersSite", SubClientName = "OrdersSub", Carrier = "USPS",
                ServiceType = "GROUND_ADVANTAGE", PackageContainerType = "PACKAGE", Weight = 24, WeightInOunces = 24, LengthMeasurement = 10, WidthMeasurement = 8, HeightMeasurement = 4,
            }));
            // The bare shipment id is sent as the JSON body.
            var shipped = await Read<bool>(await api.PostAsJsonAsync("ordershipments/ShipOrderShipment", shipmentId));
            // The order and its shipments are read again after shipping, to see the statuses that
            // shipping set.
            var order = await Read<OrderResponse>(await api.PostAsJsonAsync("orders/GetAllByIdAsync", new OrderRequest { Id = orderId }));
            var shipments = await api.GetFromJsonAsync<Result<List<OrderShipmentVM>>>($"ordershipments/GetAllByOrderIdAsync?orderId={orderId}");

            Assert.True(created.Succeeded && created.Data.IsSuccessful);
            Assert.Equal(shipmentId, bySubClient.Data.OrderShipment.Id);
            Assert.True(package.Succeeded && package.Data > 0);
            Assert.True(shipped.Succeeded && shipped.Data);
            // A shipped shipment is handed on for its labels; its order is then in progress.
            Assert.Equal(("PO-1001", "INPROGRESS"), (order.Data.Order.OrderNumber, order.Data.Order.OrderStatus));
            // Single also shows that shipping left exactly one shipment on the order.
            Assert.Equal("PROCESSING", Assert.Single(shipments.Data).OrderShipmentStatus);
        }

        [Fact]
        public async Task ImportedInvoiceIsReportedAsImportedAndNotImportedTwice()
        {
            using (var scope = this.factory.Services.CreateScope())
            {
                var client = await this.factory.Get<IClientRepository>(scope).InsertAsync(new Client { Name = "PsvCo", IsPublished = true });
                var site = await this.factory.Get<ISiteRepository>(scope).InsertAsync(new Site { FkClientId = client.Id, Name = "PsvSite", IsPublished = true, TimeZone = "Eastern Standard Time" });
                var subClient = await this.factory.Get<ISubClientRepository>(scope).InsertAsync(new SubClient { FkSiteId = site.Id, Name = "PsvSub", IsPublished = true, TimeZone = "Eastern Standard Time" });
                // Ties the sub-client to a PrintSmith API user and one synced invoice (id 5001,
                // number INV-5001), which is then offered for import.
                await this.factory.Get<IMisIntegrationAssociationRepository>(scope).InsertAsync(new MisIntegrationAssociation { FkSubClientId = subClient.Id, ApiUserName = "psv-user", IntegrationType = IntegrationType.PrintSmithApi });
                await this.factory.Get<IPsvInvoiceSyncRepository>(scope).InsertAsync(new PsvInvoiceSync { FkSubClientId = subClient.Id, InvoiceId = 5001, InvoiceNumber = "INV-5001", Title = "Flyers", Created = DateTime.UtcNow, BillToCompany = "Green Door Cafe" });
            }

            var api = await this.factory.SignInAsync("Regular", "PsvCo", "PsvSite", "PsvSub");
            // The same listing request is sent before and after the import.
            var list = new IntegrationOrdersRequest { SubClientName = "PsvSub", IntegrationType = IntegrationType.PrintSmith };
            var offered = await Read<IntegrationOrdersResponse>(await api.PostAsJsonAsync("OrderIntegrations/GetImportOrdersAsync", list));
            // The offered orders are imported as they came back, each stamped with the client,
            // site and sub-client names first.
            var import = new OrderRequest { ClientName = "PsvCo", SiteName = "PsvSite", SubClientName = "PsvSub", Orders = offered.Data.Orders };
            import.Orders.ForEach(o => (o.ClientName, o.SiteName, o.SubClientName) = ("PsvCo", "PsvSite", "PsvSub"));
            var imported = await Read<OrderResponse>(await api.PostAsJsonAsync("orders/UpdateAsync", import));
            // The second listing marks the invoice as an existing order. Sending it through
            // UpdateAsync again must not add a second order, which the final Single checks.
            var reopened = await Read<IntegrationOrdersResponse>(await api.PostAsJsonAsync("OrderIntegrations/GetImportOrdersAsync", list));
            import.Orders = reopened.Data.Orders;
            await api.PostAsJsonAsync("orders/UpdateAsync", import);
            var orders = await Read<OrderResponse>(await api.PostAsJsonAsync("orders/GetAllBySubClientNameAsync", new OrderRequest
            {
                ClientName = "PsvCo", SiteName = "PsvSite", SubClientName = "PsvSub", StartDate = DateTime.UtcNow.AddDays(-1), EndDate = DateTime.UtcNow.AddDays(1),
            }));

            Assert.False(Assert.Single(offered.Data.Orders).IsExistingOrder);
            // The messages are joined into the failure text, so a failed import shows its reasons.
            Assert.True(imported.Succeeded, string.Join(";", imported.Messages));
            Assert.True(Assert.Single(reopened.Data.Orders).IsExistingOrder);
            Assert.Equal("INV-5001", Assert.Single(orders.Data.Orders).OrderNumber);
        }

        /// <summary>
        /// Reads the body as Result&lt;T&gt; without checking the status code. A failed call
        /// therefore shows through Succeeded, or throws if the body is not JSON.
        /// </summary>
        private static async Task<Result<T>> Read<T>(HttpResponseMessage response)
        {
            return await response.Content.ReadFromJsonAsync<Result<T>>();
        }
    }
}
