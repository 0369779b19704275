/*
 * Fails a member whose string form differs from another named property's string form, but only
 * when HasValue holds for both. If either one is empty the check passes, leaving presence to other
 * attributes. Messages use both properties' DisplayName attributes and are attached to the
 * validated member.
 */
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Reflection;
using DaldeZoCore.Common.Utilities;

namespace ParcelPrep.Web.Shared.Attributes
{
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Parameter, AllowMultiple = false)]
    public class RequiredToMatch : ValidationAttribute
    {
        private readonly string property;

        /// <summary>
        /// Hides the inherited ErrorMessage inside this class, so the text set below goes only to
        /// this private property.
        /// </summary>
        private string ErrorMessage { get; set; }

        /// <summary>
        /// Custom validator that requires the value to match the given property when both are set.
        /// </summary>
        /// <param name="property"></param>
        public RequiredToMatch(string property)
        {
            this.property = property;
        }

        protected override ValidationResult IsValid(object? value, ValidationContext validationContext)
        {

            var compare = validationContext.ObjectType.GetProperty(property)?.GetValue(validationContext.ObjectInstance)?.ToString();

            if ((value?.ToString()).HasValue() && compare.HasValue())
            {
                // Plain string inequality, so case and whitespace count: "Abc" against "abc"
                // fails.
                if (value?.ToString() != compare)
                {
                    var comparePropInfo = validationContext.ObjectType.GetProperty(property);

                    var compareDisplayName = comparePropInfo?.GetCustomAttributes(typeof(DisplayNameAttribute), true)
                        .FirstOrDefault() as DisplayNameAttribute;

                    var memberPropInfo = validationContext.ObjectType.GetProperty(validationContext.MemberName!);

                    var displayAttribute = memberPropInfo?.GetCustomAttributes(typeof(DisplayNameAttribute), true)
                        .FirstOrDefault() as DisplayNameAttribute;

                    // With no DisplayName on either property, the names come out empty in the
                    // text.
                    ErrorMessage = displayAttribute?.DisplayName + " does not match " + compareDisplayName?.DisplayName;
                    return new ValidationResult(ErrorMessage, new List<string> { validationContext.MemberName! });
                }
            }

            return ValidationResult.Success!;
        }
    }
}
