/*
 * Stores one order for reporting: client, site and sub-client names as text, order number, title
 * and status, carrier and service, the sender address, four reference numbers, weight and cost. It
 * may link to a sub-client and a MIS integration association, and it holds its shipments in
 * FkOrderShipments.
 */
using Microsoft.EntityFrameworkCore;
using DaldeZoCore.ParcelPrepExtensions.Models.Integration;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace ParcelPrep.Reports.Data.Models
{
    public class Order : Entity
    {
        /// <summary>
        /// A new order starts with OrderType set to the literal shown. Rows read from the database
        /// take the stored value instead.
        /// </summary>
        public string OrderType { get; set; } = "TEC";

        /// <summary>
        /// This is nullable, so an order without an integration record keeps null rather than 0.
        /// </summary>
        public int? IntegrationRecordId { get; set; }

        [StringLength(50)]
        public string ClientName { get; set; }

        [StringLength(50)]
        public string SiteName { get; set; }

        [StringLength(50)]
        public string SubClientName { get; set; }

        [StringLength(120)]
        public string OrderNumber { get; set; }

        [StringLength(120)]
        public string Title { get; set; }

        [StringLength(50)]
        public string OrderStatus { get; set; }

        [StringLength(50)]
        public string Carrier { get; set; }

        [StringLength(50)]
        public string ServiceType { get; set; }

        [StringLength(50)]
        public string ServiceLevel { get; set; }

        [StringLength(120)]
        public string FromName { get; set; }

        [StringLength(120)]
        public string FromFirm { get; set; }

        [StringLength(120)]
        public string FromAddressLine1 { get; set; }

        [StringLength(120)]
        public string FromAddressLine2 { get; set; }

        [StringLength(120)]
        public string FromCity { get; set; }

        [StringLength(2)]
        public string FromState { get; set; }

        /// <summary>
        /// The ZIP is split into five- and four-character parts, the same way as on OrderShipment.
        /// </summary>
        [StringLength(5)]
        public string FromZip5 { get; set; }

        [StringLength(4)]
        public string FromZip4 { get; set; }

        [StringLength(24)]
        public string FromPhone { get; set; }

        [StringLength(50)]
        public string CustomerReferenceNumber1 { get; set; }

        [StringLength(50)]
        public string CustomerReferenceNumber2 { get; set; }

        [StringLength(50)]
        public string CustomerReferenceNumber3 { get; set; }

        [StringLength(50)]
        public string CustomerReferenceNumber4 { get; set; }

        [Precision(18, 2)]
        public decimal WeightInOunces { get; set; }

        [Precision(18, 2)]
        public decimal Cost { get; set; }

        /// <summary>
        /// This is nullable and stored as text of up to 30 characters, so an order may have no
        /// integration type.
        /// </summary>
        [Column(TypeName = "nvarchar(30)")]
        public IntegrationType? IntegrationType { get; set; }

        [StringLength(100)]
        public string AccountName { get; set; }

        /// <summary>
        /// This is a plain bool, so it starts false on a new order.
        /// </summary>
        public bool SyncBackErrorOccurred { get; set; }

        public int? FkSubClientId { get; set; }

        public virtual SubClient FkSubClient { get; set; }

        public int? FkMisIntegrationAssociationId { get; set; }

        public virtual MisIntegrationAssociation FkMisIntegrationAssociation { get; set; }

        /// <summary>
        /// The set starts empty, so shipments can be added to a new order without a null check.
        /// </summary>
        public ICollection<OrderShipment> FkOrderShipments { get; set; } = new HashSet<OrderShipment>();
    }
}
