/*
 * Returns a line item id together with its UTC processed date.
 */
using System;

namespace ParcelPrep.Web.Domain.Models
{
    public class GetLineItemResponse
    {
        public int LineItemId { get; set; }
        public DateTime ProcessedDateUtc { get; set; }
    }
}
