/*
 * Request model for creating a shipment package. It holds sender and recipient addresses, a
 * processing category, a container type and measures. Data annotations mark required fields and
 * ranges. Each measure is entered as a nullable decimal and exposed again as a string through a
 * read-only property that stays null when the decimal is null.
 */
using System.ComponentModel.DataAnnotations;

namespace ParcelPrep.Web.Shared.Models
{
	public class CreateShipmentPackageRequest
	{
        public int ShipmentPackageId { get; set; }
        /// <summary>
        /// The null! initializer only silences nullable warnings; the value stays null until a
        /// caller sets it.
        /// </summary>
        public string ClientName { get; set; } = null!;
        public string SiteName { get; set; } = null!;
        public string? SubClientName { get; set; }

        [Required(ErrorMessage = "Please provide a valid name")]
        public string FromName { get; set; } = null!;
        public string? FromFirm { get; set; }

        [Required(ErrorMessage = "Please provide a valid address")]
        public string FromAddressLine1 { get; set; } = null!;
        public string? FromAddressLine2 { get; set; }

        [Required(ErrorMessage = "Please provide a valid city")]
        public string FromCity { get; set; } = null!;

        [Required(ErrorMessage = "Please provide a valid state")]
        public string FromState { get; set; } = null!;

        [Required(ErrorMessage = "Please provide a valid zip")]
        public string FromZip5 { get; set; } = null!;
        public string? FromZip4 { get; set; }
        public string? FromPhone { get; set; }

        [Required(ErrorMessage = "Please provide a valid name")]
        public string ToName { get; set; } = null!;
        public string? ToFirm { get; set; }

        [Required(ErrorMessage = "Please provide a valid address")]
        public string ToAddressLine1 { get; set; } = null!;
        public string? ToAddressLine2 { get; set; }

        [Required(ErrorMessage = "Please provide a valid city")]
        public string ToCity { get; set; } = null!;

        [Required(ErrorMessage = "Please provide a valid state")]
        public string ToState { get; set; } = null!;

        [Required(ErrorMessage = "Please provide a valid zip")]
        public string ToZip5 { get; set; } = null!;
        public string? ToZip4 { get; set; }
        public string? ToPhone { get; set; }
        /// <summary>
        /// IsOrmd and ToIsResidential are false unless set.
        /// </summary>
        public bool IsOrmd { get; set; }
        public bool ToIsResidential { get; set; }

        /// <summary>
        /// Nullable so that an unselected category is null and Required can report it; a plain int
        /// would always hold a value.
        /// </summary>
        [Required(ErrorMessage = "Please select a valid processing category")]
        public int? ProcessingCategory { get; set; }

        /// <summary>
        /// Example: Weight 12.50 gives "12.50", since decimal keeps its scale; formatting follows
        /// the current culture.
        /// </summary>
        public string? WeightInOunces
		{
			get
			{
				return this.Weight == null ? null : this.Weight.ToString();
			}
		}
		/// <summary>
		/// Range ignores null, leaving a missing weight to Required. A weight of 0 or 160001 ounces
		/// fails with the range message.
		/// </summary>
		[Required(ErrorMessage = "Please provide a valid weight")]
		[Range(0.01, 160000, ErrorMessage = "Please enter a weight between 0.01 and 160000 ounces")]
		public decimal? Weight { get; set; }

        [Required(ErrorMessage = "Please select a valid package container type")]
        public string PackageContainerType { get; set; } = null!;

        public string? Width
		{
			get
			{
				return this.WidthMeasurement == null ? null : this.WidthMeasurement.ToString();
			}
		}
		[Required(ErrorMessage = "Please provide a valid width")]
		[Range(0.01, 999, ErrorMessage = "Please enter a width between 0.01 and 999 inches")]
		public decimal? WidthMeasurement { get; set; }

		public string? Length
		{
			get
			{
				return this.LengthMeasurement == null ? null : this.LengthMeasurement.ToString();
			}
		}
		[Required(ErrorMessage = "Please provide a valid length")]
		[Range(0.01, 999, ErrorMessage = "Please enter a length between 0.01 and 999 inches")]
		public decimal? LengthMeasurement { get; set; }

		/// <summary>
		/// Height and girth carry no annotations, so they may stay null.
		/// </summary>
		public string? Height
		{
			get
			{
				return this.HeightMeasurement == null ? null : this.HeightMeasurement.ToString();
			}
		}

		public decimal? HeightMeasurement { get; set; }
		public string? Girth
		{
			get
			{
				return this.GirthMeasurement == null ? null : this.GirthMeasurement.ToString();
			}
		}

        public decimal? GirthMeasurement { get; set; }
        public string? CustomerReferenceNumber { get; set; }
        public string? CustomerReferenceNumber2 { get; set; }
        public bool SignatureRequired { get; set; }
    }
}
