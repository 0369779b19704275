/*
 * SMTP settings: primary and secondary servers with ports defaulting to 587, credentials and a
 * sender address. It also lists the sites, subclients and client they apply to. The list
 * properties join names with a bare comma.
 */
namespace ParcelPrep.Web.Shared.Models
{
    public class EmailServerConfigurationVM
    {
        public int Id { get; set; }
        public string PrimarySmtpServer { get; set; } = null!;
        public int PrimarySmtpServerPort { get; set; } = 587;
        public string SecondarySmtpServer { get; set; } = null!;
        public int SecondarySmtpServerPort { get; set; } = 587;
        public string SmtpUserName { get; set; } = null!;
        public string SmtpPassword { get; set; } = null!;
        public string FromAddress { get; set; } = null!;
        public List<string> SiteNames { get; set; } = new();
        public List<string> SubClientNames { get; set; } = new();
        public string SiteNameList { get { return String.Join(',', SiteNames); } }

        public string SubClientNameList { get { return String.Join(',', SubClientNames); } }
        public string SubClientNameListElipsis
        {
            get
            {
                // Only lists with more than two names are shortened: [A, B, C] gives "A,B,...",
                // while [A, B] gives "A,B".
                if (SubClientNames.Count > 2)
                {
                    return SubClientNames[0] + "," + SubClientNames[1] + ",...";
                }
                return SubClientNameList;
            }
        }
        public string ClientName { get; set; } = null!;


    }

}
