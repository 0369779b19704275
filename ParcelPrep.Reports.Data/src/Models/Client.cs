/*
 * Entity model for a client with a required name, publish state, publish and start dates in UTC,
 * and the name of the publisher. Its collections hold the client's active groups, sites,
 * sub-clients and shipping addresses.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace ParcelPrep.Reports.Data.Models
{
    public class Client : Entity
    {
        /// <summary>
        /// Each collection starts as an empty HashSet, so a new client can take children before it
        /// is saved.
        /// </summary>
        public Client()
        {
            FkActiveGroups = new HashSet<ActiveGroup>();
            FkSites = new HashSet<Site>();
            FkSubClients = new HashSet<SubClient>();
            FkShippingAddresses = new HashSet<ShippingAddress>();
        }
        [StringLength(36)]
        public string CosmosId { get; set; }

        /// <summary>
        /// Name is the only required field here and is limited to 50 characters.
        /// </summary>
        [Required]
        [StringLength(50)]
        public string Name { get; set; }

        [StringLength(100)]
        public string Description { get; set; }

        public bool IsPublished { get; set; }

        public DateTime PublishedDateUtc { get; set; }

        public DateTime StartDateUtc { get; set; }

        [StringLength(100)]
        public string PublishedBy { get; set; }

        public virtual ICollection<ActiveGroup> FkActiveGroups { get; set; }

        public virtual ICollection<Site> FkSites { get; set; }

        public virtual ICollection<SubClient> FkSubClients { get; set; }

        public virtual ICollection<ShippingAddress> FkShippingAddresses { get; set; }
    }
}
