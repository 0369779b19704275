/*
 * Ties a sub-client to an integration type under an API user name, and collects the orders linked
 * through it.
 */
using DaldeZoCore.ParcelPrepExtensions.Models.Integration;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Microsoft.EntityFrameworkCore;

namespace ParcelPrep.Reports.Data.Models
{
    /// <summary>
    /// The unique index lets each sub-client hold at most one association per integration type. A
    /// second row with the same pair is rejected by the database when saved.
    /// </summary>
    [Index(nameof(FkSubClientId), nameof(IntegrationType), IsUnique = true)]
    public class MisIntegrationAssociation : Entity
    {
        [StringLength(100)]
        public string ApiUserName { get; set; }

        [Column(TypeName = "nvarchar(30)")]
        public IntegrationType IntegrationType { get; set; }

        public int FkSubClientId { get; set; }

        public virtual SubClient FkSubClient { get; set; }

        public virtual ICollection<Order> FkOrders { get; set; } = new HashSet<Order>();
    }
}
