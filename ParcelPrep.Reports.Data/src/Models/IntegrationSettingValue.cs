/*
 * Holds one value of an integration setting, up to 200 characters, more than filter or mapping
 * values allow.
 */
using System.ComponentModel.DataAnnotations;

namespace ParcelPrep.Reports.Data.Models
{
    public class IntegrationSettingValue : Entity
    {
        [StringLength(200)]
        public string Value { get; set; }

        public int FkIntegrationSettingId { get; set; }

        public virtual IntegrationSetting FkIntegrationSetting { get; set; }
    }
}
