/*
 * Carries an uploaded carrier markup file and its author, with a start date that defaults to the
 * current UTC date at midnight.
 */
using System;

namespace ParcelPrep.Web.Domain.Models
{
    public class CarrierMarkupVM
    {
        public UploadRequest CarrierMarkupFile { get; set; }

        public string AddedBy { get; set; }

        public DateTime StartDate { get; set; } = DateTime.UtcNow.Date;

    }
}
