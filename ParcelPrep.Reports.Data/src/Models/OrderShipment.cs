/*
 * Stores one shipment of an order: client, site and sub-client names, shipment number and status,
 * carrier and service, full sender and recipient addresses, four reference numbers, ship date,
 * output file name, description, quantity, weight and cost. It holds its packages in
 * FkOrderShipmentPackages, and its links to an order and a web job event are optional.
 */
using Microsoft.EntityFrameworkCore;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace ParcelPrep.Reports.Data.Models
{
    public class OrderShipment : Entity
    {
        /// <summary>
        /// The order and integration ids are nullable, so each stays null until set rather than
        /// reading as 0.
        /// </summary>
        public int? OrderId { get; set; }

        public int? IntegrationParentId { get; set; }

        public int? IntegrationRecordId { get; set; }

        [StringLength(50)]
        public string ClientName { get; set; }

        [StringLength(50)]
        public string SiteName { get; set; }

        [StringLength(50)]
        public string SubClientName { get; set; }

        [StringLength(120)]
        public string OrderShipmentNumber { get; set; }

        [StringLength(50)]
        public string OrderShipmentStatus { get; set; }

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

        [StringLength(5)]
        public string FromZip5 { get; set; }

        [StringLength(4)]
        public string FromZip4 { get; set; }

        [StringLength(24)]
        public string FromPhone { get; set; }

        /// <summary>
        /// The recipient fields mirror the sender fields with the same lengths, including the ZIP
        /// split into 5 and 4 characters.
        /// </summary>
        [StringLength(120)]
        public string ToName { get; set; }

        [StringLength(120)]
        public string ToFirm { get; set; }

        [StringLength(120)]
        public string ToAddressLine1 { get; set; }

        [StringLength(120)]
        public string ToAddressLine2 { get; set; }

        [StringLength(120)]
        public string ToCity { get; set; }

        [StringLength(2)]
        public string ToState { get; set; }

        [StringLength(5)]
        public string ToZip5 { get; set; }

        [StringLength(4)]
        public string ToZip4 { get; set; }

        [StringLength(24)]
        public string ToPhone { get; set; }

        /// <summary>
        /// The first reference field has no number suffix, unlike CustomerReferenceNumber1 on
        /// Order.
        /// </summary>
        [StringLength(50)]
        public string CustomerReferenceNumber { get; set; }

        [StringLength(50)]
        public string CustomerReferenceNumber2 { get; set; }

        [StringLength(50)]
        public string CustomerReferenceNumber3 { get; set; }

        [StringLength(50)]
        public string CustomerReferenceNumber4 { get; set; }

        /// <summary>
        /// This is nullable, so a shipment with no date keeps null instead of DateTime.MinValue.
        /// </summary>
        public DateTime? ShipDateUtc { get; set; }

        [StringLength(50)]
        public string OutputFileName { get; set; }

        [StringLength(120)]
        public string Description { get; set; }

        /// <summary>
        /// This is a plain int, so it is 0 unless set.
        /// </summary>
        public int Quantity { get; set; }

        /// <summary>
        /// Weight and cost keep two decimal places in decimal(18,2) columns.
        /// </summary>
        [Precision(18, 2)]
        public decimal WeightInOunces { get; set; }

        [Precision(18, 2)]
        public decimal Cost { get; set; }

        /// <summary>
        /// The set starts empty. Entity does not override Equals, so two package objects for the
        /// same row count as different members.
        /// </summary>
        public ICollection<Package> FkOrderShipmentPackages { get; set; } = new HashSet<Package>();

        public int? FkWebJobEventId { get; set; }

        public virtual WebJobEvent FkWebJobEvent { get; set; }

        public virtual Order FkOrder { get; set; }
    }
}
