/*
 * Two shapes of one user. Index is a read-only row that adds the verified-email flag, and Edit is
 * the form that adds a role and lets Blocked stay unset.
 */
using System.ComponentModel.DataAnnotations;

namespace ParcelPrep.Web.Domain.Models
{
    /// <summary>
    /// A user of the sign-in service: Index is a row of the user list, Edit the form.
    /// </summary>
    public class UserVM
    {
        public class Index
        {
            public string UserId { get; set; }
            public string Email { get; set; }
            public string FullName { get; set; }
            public bool Blocked { get; set; }
            public string ClientName { get; set; }
            public string SiteName { get; set; }
            public string SubClientName { get; set; }
            public bool? IsEmailVerified { get; set; }
        }

        /// <summary>
        /// Unlike Index, Blocked here is nullable, so a form can leave it unset, and Role is
        /// carried only on this shape.
        /// </summary>
        public class Edit
        {
            public string UserId { get; set; }
            /// <summary>
            /// Model validation rejects a null or empty Email with this message before the form is
            /// accepted.
            /// </summary>
            [Required(ErrorMessage = "Please provide an email")]
            public string Email { get; set; }
            public string FullName { get; set; }
            public bool? Blocked { get; set; }
            public string Role { get; set; }
            public string ClientName { get; set; }
            public string SiteName { get; set; }
            public string SubClientName { get; set; }
        }
    }
}
