/*
 * Entity model for a group that owns bins, bin maps, rates and service rules, and links to a
 * client, site and sub-client. It also records who added the group, whether it is published, and
 * UTC start, end and publish dates.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace ParcelPrep.Reports.Data.Models
{
    public class ActiveGroup : Entity
    {
        /// <summary>
        /// Each child collection starts as an empty HashSet, so children can be added to a new
        /// group before it has been saved.
        /// </summary>
        public ActiveGroup()
        {
            FkBinMaps = new HashSet<BinMap>();
            FkBins = new HashSet<Bin>();
            FkRates = new HashSet<Rate>();
            FkServiceRules = new HashSet<ServiceRule>();
        }

        [StringLength(36)]
        public string CosmosId { get; set; }

        /// <summary>
        /// All three owner keys are nullable, so a group may link to any mix of client, site and
        /// sub-client, or to none of them.
        /// </summary>
        public int? FkClientId { get; set; }

        public int? FkSiteId { get; set; }
        public int? FkSubClientId { get; set; }

        [StringLength(50)]
        public string Type { get; set; }

        [StringLength(50)]
        public string AddedBy { get; set; }

        public bool IsPublished { get; set; }

        [StringLength(120)]
        public string Description { get; set; }

        public string FileName { get; set; }

        public DateTime StartDateUtc { get; set; }

        /// <summary>
        /// EndDateUtc is nullable, unlike StartDateUtc and PublishDateUtc, so a group may have no
        /// end date.
        /// </summary>
        public DateTime? EndDateUtc { get; set; }

        public DateTime PublishDateUtc { get; set; }

        public virtual Client FkClient { get; set; }
        public virtual Site FkSite { get; set; }
        public virtual SubClient FkSubClient { get; set; }

        public virtual ICollection<BinMap> FkBinMaps { get; set; }

        public virtual ICollection<Bin> FkBins { get; set; }

        public virtual ICollection<Rate> FkRates { get; set; }

        public virtual ICollection<ServiceRule> FkServiceRules { get; set; }
    }
}
