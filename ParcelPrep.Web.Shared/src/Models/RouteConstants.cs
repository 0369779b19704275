/*
 * Page route paths as compile-time string constants. Each starts with a slash, and most have an
 * area segment and a page segment. /reports, /home, /admin, /dashboard, /customerAdmin and
 * /markups have only one segment.
 */
namespace ParcelPrep.Web.Shared.Models
{
    public static class RouteConstants
    {
        public const string BinmapManagement = "/binmaps/management";
        public const string BinmapHistory = "/binmaps/history";
        public const string BinHistory = "/bins/history";
        /// <summary>
        /// One of two paths with mixed-case letters; the other is /customerAdmin.
        /// </summary>
        public const string CarrierMarkupsHistory = "/carrierMarkups/history";
        /// <summary>
        /// The only value ending in a slash, so concatenating an id such as 42 yields
        /// "/rates/management/42".
        /// </summary>
        public const string RatesManagementById = "/rates/management/";
        public const string RateHistory = "/rates/history";
        public const string RateClientHistory = "/rate/global";
        public const string RateEstimateHistory = "/rateestimate/history";
        public const string RateSingleEstimate = "/rates/easyrateestimate";
        public const string ContainerRatesHistory = "/containerrates/history";
        public const string CubicRatesHistory = "/cubicrates/history";
        public const string ServiceHistory = "/service/history";
        /// <summary>
        /// The package routes share the /package prefix, covering management, creation,
        /// unmanifested, detail, search, unused label and several summary pages.
        /// </summary>
        public const string PackageManagement = "/package/management";
        public const string OrderManagement = "/order/management";
        /// <summary>
        /// Order creation pages: createorder and createordershipment, both under /order.
        /// </summary>
        public const string OrderCreation = "/order/createorder";
        public const string OrderShipmentCreation = "/order/createordershipment";
        public const string PackageCreation = "/package/createpackage";
        public const string PackageSummary = "/package/unmanifested";
        public const string PackageDetail = "/package/detail";
        public const string Reports = "/reports";
        public const string ContainerSearch = "/container/search";
        public const string ContainerSummary = "/container/summary";
        public const string Home = "/home";
        public const string Admin = "/admin";
        public const string OrderSearch = "/order/search";
        public const string PackageSearch = "/package/search";
        public const string AddressBook = "/shippingaddresses/addressbook";
        public const string Dashboard = "/dashboard";
        public const string PickupManagement = "/pickup/management";

        public const string SubclientManagement = "/subclient/management";
        public const string SiteManagement = "/site/management";
        public const string ClientManagement = "/client/management";
        /// <summary>
        /// The only route under the /efn prefix.
        /// </summary>
        public const string UspsManifestSummary = "/efn/uspsmanifestsummary";
        public const string UspsUnusedLabels = "/package/uspsunusedlabels";
        public const string PackageInvoiceExpenseSummary = "/package/invoiceexpensesummary";
        public const string NestedInvoiceExpenseSummary = "/package/nestedinvoiceexpensesummary";
        public const string PackageDeliverySummary = "/package/packagedeliverysummary";
        /// <summary>
        /// Both payment routes live under /payments.
        /// </summary>
        public const string FinancialPaymentMethods = "/payments/paymentmethods";
        public const string CustomerAdmin = "/customerAdmin";
        public const string FinancialPaymentTransactions = "/payments/paymenttransactions";
        public const string Markups = "/markups";
    }
}
