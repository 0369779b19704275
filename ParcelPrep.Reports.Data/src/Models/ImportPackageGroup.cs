/*
 * Describes a batch of imported packages that share one carrier, service, container type, weight,
 * dimensions and output settings. The batch belongs to a required sub-client and may link to a web
 * job event. Its packages are reached through FkPackages.
 */
using Microsoft.EntityFrameworkCore;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace ParcelPrep.Reports.Data.Models
{
    public class ImportPackageGroup : Entity
    {
        [StringLength(50)]
        public string Carrier { get; set; }

        [StringLength(50)]
        public string ServiceType { get; set; }

        [StringLength(50)]
        public string PackageContainerType { get; set; }

        /// <summary>
        /// Weight and the three dimensions are decimal(18,2), so only two decimal places are kept.
        /// UspsCubicFt is nullable and stays null until set.
        /// </summary>
        [Precision(18, 2)]
        public decimal Weight { get; set; }

        [Precision(18, 2)]
        public decimal Length { get; set; }

        [Precision(18, 2)]
        public decimal Width { get; set; }

        [Precision(18, 2)]
        public decimal Height { get; set; }

        [Precision(18, 2)]
        public decimal? UspsCubicFt { get; set; }

        public int ProcessingCategory { get; set; }

        [StringLength(24)]
        public string OutputLabelType { get; set; }

        [StringLength(20)]
        public string Status { get; set; }

        [StringLength(50)]
        public string Type { get; set; }

        [StringLength(50)]
        public string OutputFileName { get; set; }

        /// <summary>
        /// This is a stored count that callers set. It is not computed from FkPackages, so the two
        /// can differ.
        /// </summary>
        public int TotalImportPackages { get; set; }

        [StringLength(200)]
        public string Description { get; set; }

        public bool SignatureRequired { get; set; }

        public int FkSubClientId { get; set; }

        public int? FkWebJobEventId { get; set; }
        
        public virtual ICollection<Package> FkPackages { get; set; } = new HashSet<Package>();
        
        public virtual SubClient FkSubClient { get; set; }

        public virtual WebJobEvent FkWebJobEvent { get; set; }

        [StringLength(50)]
        public string ServiceLevel { get; set; }
    }
}
