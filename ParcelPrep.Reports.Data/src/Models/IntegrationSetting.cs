/*
 * Names a setting for one integration type and sub-client, with its values in
 * FkIntegrationSettingValues. Setting names allow 100 characters, twice the filter and mapping
 * names.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using DaldeZoCore.ParcelPrepExtensions.Models.Integration;

namespace ParcelPrep.Reports.Data.Models
{
    public class IntegrationSetting : Entity
    {
        [StringLength(100)]
        public string Setting { get; set; }

        [Column(TypeName = "nvarchar(30)")]
        public IntegrationType IntegrationType { get; set; }

        public int FkSubClientId { get; set; }

        public virtual SubClient FkSubClient { get; set; }

        public virtual ICollection<IntegrationSettingValue> FkIntegrationSettingValues { get; set; } = new HashSet<IntegrationSettingValue>();
    }
}
