using System.ComponentModel.DataAnnotations;
using static DaldeZoCore.ParcelPrepExtensions.Constants;

namespace ParcelPrep.Web.Domain.Attributes
{
    /// <summary>
    /// Requires a value unless the named container type property is a soft pack or a flat rate
    /// container, whose measurements are not asked for.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field, AllowMultiple = false)]
    public class RequiredIfNotSoftOrFlatAttribute : ValidationAttribute
    {
        private readonly string otherProperty;

        public RequiredIfNotSoftOrFlatAttribute(string otherProperty, string errorMessage) : base(errorMessage)
        {
            this.otherProperty = otherProperty;
        }

        protected override ValidationResult IsValid(object value, ValidationContext validationContext)
        {
            var containerType = validationContext.ObjectType.GetProperty(otherProperty)?.GetValue(validationContext.ObjectInstance)?.ToString();

            if (containerType == "SOFT_PACK" || PackageContainerTypeConstants.IsPackageContainerTypeFlatRate(containerType)
                || !string.IsNullOrWhiteSpace(value?.ToString()))
            {
                return ValidationResult.Success;
            }

            return new ValidationResult(ErrorMessage, new List<string> { validationContext.MemberName });
        }
    }
}
