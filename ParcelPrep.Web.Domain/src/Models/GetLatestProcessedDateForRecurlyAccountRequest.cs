/*
 * Filters by carrier and subclient ids; the id list starts empty rather than null.
 */
using System.Collections.Generic;

namespace ParcelPrep.Web.Domain.Models
{
    public class GetLatestProcessedDateForRecurlyAccountRequest
    {
        public string Carrier { get; set; }
        public List<int> SubClientIds { get; set; } = new List<int>();
    }
}
