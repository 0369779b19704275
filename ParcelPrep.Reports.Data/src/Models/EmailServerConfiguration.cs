/*
 * Stores SMTP settings for one required client: a primary and a secondary server, each with its
 * own port, plus a user name, password and sender address, each up to 80 characters.
 */
using System.ComponentModel.DataAnnotations;

namespace ParcelPrep.Reports.Data.Models
{
    public class EmailServerConfiguration : Entity
    {
        [StringLength(80)]
        public string PrimarySmtpServer { get; set; }

        /// <summary>
        /// Both ports default to 587 when a new object is built. Rows loaded from the database take
        /// the stored port instead.
        /// </summary>
        public int PrimarySmtpServerPort { get; set; } = 587;

        [StringLength(80)]
        public string SecondarySmtpServer { get; set; }

        public int SecondarySmtpServerPort { get; set; } = 587;

        [StringLength(80)]
        public string SmtpUserName { get; set; }

        [StringLength(80)]
        public string SmtpPassword { get; set; }

        [StringLength(80)]
        public string FromAddress { get; set; }

        public int FKClientId { get; set; }

        public Client FkClient { get; set; }
    }
}
