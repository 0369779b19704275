/*
 * Tracking notification settings: custom content, category, site and subclient names, client name
 * and logo file name. The list properties join names with commas and no spaces.
 */
namespace ParcelPrep.Web.Shared.Models
{
    public class TrackNotificationConfigurationVM
    {
        public int Id { get; set; }
        public string? CustomContent { get; set; }
        public List<string> CategoryNames { get; set; } = new();
        public List<string> SiteNames { get; set; } = new();
        public List<string> SubClientNames { get; set; } = new();
        public string CategoryNameList { get { return String.Join(',', CategoryNames); } }
        public string SiteNameList { get { return String.Join(',', SiteNames); } }

        public string SubClientNameList { get { return String.Join(',', SubClientNames); } }
        public string SubClientNameListElipsis
        {
            get
            {
                // Lists of more than two subclients are shortened to the first two plus ",...", so
                // [A, B, C, D] gives "A,B,...".
                if (SubClientNames.Count > 2)
                {
                    return SubClientNames[0] + "," + SubClientNames[1] + ",...";
                }
                return SubClientNameList;
            }
        }
        public string ClientName { get; set; } = null!;
        /// <summary>
        /// Declared nullable despite the null! initializer, so it may be null.
        /// </summary>
        public string? LogoFileName { get; set; } = null!;

    }

}
