/*
 * Describes one record of an imported package file: recipient and sender addresses, message,
 * weight, dimensions, references, package count and address correction results. Each instance gets
 * a fresh GUID and a UTC timestamp string when it is constructed. GetHeader turns the public
 * instance properties into a list of column names.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

namespace ParcelPrep.Web.Domain.Models
{
    public class ImportPackageFileVM
    {

        public int RecordNumber { get; set; }

        public string ToFirm { get; set; }

        public string RecipientName { get; set; }

        public string Address { get; set; }

        public string Address2 { get; set; }

        public string City { get; set; }

        public string State { get; set; }

        public string Zip5 { get; set; }

        public string Zip4 { get; set; }

        public string EmailAddress { get; set; }

        public string FromFirm { get; set; }

        public string FromName { get; set; }

        public string FromAddressLine1 { get; set; }

        public string FromAddressLine2 { get; set; }

        public string FromCity { get; set; }

        public string FromState { get; set; }

        public string FromZip5 { get; set; }

        public string Message { get; set; }

        /// <summary>
        /// Weight and the three dimensions are nullable, so a record may leave them blank.
        /// </summary>
        public decimal? Weight { get; set; }

        public decimal? Width { get; set; }

        public decimal? Length { get; set; }

        public decimal? Height { get; set; }

        public string CustomerReferenceNumber1 { get; set; }

        public string CustomerReferenceNumber2 { get; set; }

        public int? QuantityOfPackages { get; set; }

        public bool ToIsResidential { get; set; }

        /// <summary>
        /// A new GUID string is made for each instance in the default format of 32 hex digits with
        /// hyphens; assigning the property replaces it.
        /// </summary>
        public string GlobalId { get; set; } = Guid.NewGuid().ToString();

        /// <summary>
        /// "HH" is the 24-hour clock, so 01:00 and 13:00 give different text.
        /// Example: 13:05:09.123 on 2 Mar gives ...0302130509123.
        /// </summary>
        public string GlobalIdDate { get; set; } = DateTime.UtcNow.ToString("yyyyMMddHHmmssfff");

        public string Suggested_Error_Stat { get; set; }
        public string AddressCorrectionAppliedRule { get; set; }
        public string SuggestedAddress { get; set; }
        public string OriginalAddress { get; set; }

        /// <summary>
        /// Every public instance property becomes a column, so adding or renaming a property
        /// changes the header. Reflection does not promise declaration order, so any column
        /// matching by position relies on the runtime's ordering.
        /// </summary>
        public static List<string> GetHeader()
        {
            // add all props as a string to a list
            var cols = new List<string>();
            foreach (var prop in typeof(ImportPackageFileVM).GetProperties(BindingFlags.Instance | BindingFlags.Public))
            {
                cols.Add(prop.Name);
            }
            return cols;
        }
    }
}
