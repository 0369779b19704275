// Stand-in for the maker's common library: the order system's (PrintSmith Vision) invoices, jobs
// and charges, and the client's requests and responses.
using DaldeZoCore.Common.Models;

namespace DaldeZoCore.Integrations.Models.PrintSmithVision
{
    public class Invoice
    {
        public int InvoiceId { get; set; }
        public string InvoiceNumber { get; set; }
        public string Title { get; set; }
        public DateTime? OrderedDate { get; set; }
        public string ResaleId { get; set; }
        public string CustomerPO { get; set; }
        public Account Account { get; set; }
        public ShippingMethod ShippingMethod { get; set; }
        public Address BillToAddress { get; set; }
        public Address ShipToAddress { get; set; }
        public SpecialInstructions SpecialInstructions { get; set; }
        public List<Job> Jobs { get; set; } = new List<Job>();
    }

    public class Job
    {
        public int JobId { get; set; }
        public int JobIndex { get; set; }
        public string Description { get; set; }
        public int QuantityOrdered { get; set; }
        public string JobType { get; set; }
        public string ProductionLocationName { get; set; }
    }

    public class Account
    {
        public string AccountName { get; set; }
    }

    public class ShippingMethod
    {
        public string Name { get; set; }
    }

    public class Address
    {
        public string Name { get; set; }
        public string Company { get; set; }
        public string Street1 { get; set; }
        public string Street2 { get; set; }
        public string City { get; set; }
        public string State { get; set; }
        public string Zip { get; set; }
        public string Phone { get; set; }
    }

    public class SpecialInstructions
    {
        public string Instructions { get; set; }
    }

    /// <summary>
    /// A charge line of an invoice: a shipped package's carrier, tracking number and price.
    /// </summary>
    public class InvoiceCharge
    {
        public string ShipVia { get; set; }
        public string Notes { get; set; }
        public decimal Price { get; set; }
    }

    public class PsvTokenResponse : BaseResponse
    {
        public string Token { get; set; }
    }

    public class PsvProductionLocationsResponse : BaseResponse
    {
        public List<string> ProductionLocations { get; set; } = new List<string>();
    }

    public class PsvInvoicesResponse : BaseResponse
    {
        public List<Invoice> Invoices { get; set; } = new List<Invoice>();
    }

    public class PsvInvoiceResponse : BaseResponse
    {
        public Invoice Invoice { get; set; }
    }
}

namespace DaldeZoCore.Integrations.Models.PrintSmithVision.Request
{
    /// <summary>
    /// The order system's address and the API user to call it as.
    /// </summary>
    public class PsvRequest
    {
        public string BaseUrl { get; set; }
        public string ApiUserName { get; set; }
        public string ApiUserPassword { get; set; }
    }

    public class PsvGetInvoiceRequest : PsvRequest
    {
        public int InvoiceId { get; set; }
    }

    public class PsvAddChargesRequest : PsvRequest
    {
        public int InvoiceId { get; set; }
        public bool PopulateShippingCostWithPostage { get; set; }
        public List<InvoiceCharge> InvoiceCharges { get; set; } = new List<InvoiceCharge>();
    }

    /// <summary>
    /// Replaces the shipping charges of an invoice with ReconciliatoryCharges.
    /// </summary>
    public class PsvReconcileInvoiceChargesRequest : PsvRequest
    {
        public int InvoiceId { get; set; }
        public bool PopulateShippingCostWithPostage { get; set; }
        public List<InvoiceCharge> ReconciliatoryCharges { get; set; } = new List<InvoiceCharge>();
    }
}
