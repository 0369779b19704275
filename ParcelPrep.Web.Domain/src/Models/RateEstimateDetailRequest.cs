/*
 * Turns one comma-separated row of a rate estimate file into a package request, reading columns by
 * position and falling back to empty text, zero, false or one when a value is missing or
 * unreadable.
 */
namespace ParcelPrep.Web.Domain.Models
{
    /// <summary>
    /// One package of a rate estimate file.
    /// </summary>
    public class RateEstimateDetailRequest
    {
        public string RecipientName { get; set; }
        public string ToAddress { get; set; }
        public string ToAddress2 { get; set; }
        public string ToCity { get; set; }
        public string ToState { get; set; }
        public string ToZip5 { get; set; }
        public bool ToIsResidential { get; set; }
        public decimal WeightInOunces { get; set; }
        public decimal Length { get; set; }
        public decimal Width { get; set; }
        public decimal Height { get; set; }
        public string CustomerReferenceNumber1 { get; set; }
        public string CustomerReferenceNumber2 { get; set; }
        public int QuantityOfPackages { get; set; }

        /// <summary>
        /// Reads a comma-separated row in the template's column order: recipient name, address,
        /// address 2, city, state, zip5, residential, weight, length, width, height, reference 1,
        /// reference 2, quantity. A weight in pounds is turned into ounces.
        /// </summary>
        public static RateEstimateDetailRequest FromCsv(string csvLine, bool isPounds)
        {
            // A null line reads as empty; the plain split ignores quotes, so a comma inside a
            // value shifts every later column.
            var values = (csvLine ?? string.Empty).Split(',').Select(x => x.Trim()).ToArray();
            // A column past the end of a short row reads as an empty string instead of throwing.
            string Value(int index) => index < values.Length ? values[index] : string.Empty;
            // Invariant culture means "2.5" parses as 2.5 on any server; empty or unreadable text
            // gives 0.
            decimal Number(int index) => decimal.TryParse(Value(index), System.Globalization.NumberStyles.Number, System.Globalization.CultureInfo.InvariantCulture, out var number) ? number : 0;
            var weight = Number(7);
            // ToIsResidential takes "true" or "false" through bool.TryParse, else is true only for
            // "1" or "Y" in any case; with isPounds a weight of 2.5 becomes 40 ounces; a quantity
            // missing, unreadable or below 1 becomes 1.
            return new RateEstimateDetailRequest
            {
                RecipientName = Value(0),
                ToAddress = Value(1),
                ToAddress2 = Value(2),
                ToCity = Value(3),
                ToState = Value(4),
                ToZip5 = Value(5),
                ToIsResidential = bool.TryParse(Value(6), out var residential) ? residential : Value(6) == "1" || Value(6).Equals("Y", StringComparison.OrdinalIgnoreCase),
                WeightInOunces = isPounds ? weight * 16 : weight,
                Length = Number(8),
                Width = Number(9),
                Height = Number(10),
                CustomerReferenceNumber1 = Value(11),
                CustomerReferenceNumber2 = Value(12),
                QuantityOfPackages = int.TryParse(Value(13), out var quantity) && quantity > 0 ? quantity : 1
            };
        }
    }
}
