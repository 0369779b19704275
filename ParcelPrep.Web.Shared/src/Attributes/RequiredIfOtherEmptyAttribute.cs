/*
 * Validates that a member has a value unless another named property on the same object has one.
 * IsValid reads the other property by reflection. Only when HasNoValue holds for both string forms
 * does it build a message from each property's DisplayName attribute and fail on the validated
 * member.
 */
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Reflection;
using DaldeZoCore.Common.Utilities;

namespace ParcelPrep.Web.Shared.Attributes
{
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Parameter, AllowMultiple = false)]
    public class RequiredIfOtherEmptyAttribute : ValidationAttribute
    {
        private readonly string otherProperty;

        public RequiredIfOtherEmptyAttribute(string otherProperty)
        {
            this.otherProperty = otherProperty;
        }

        protected override ValidationResult IsValid(object? value, ValidationContext validationContext)
        {
            // If the property name is misspelled or missing, GetProperty returns null, so isSet
            // becomes null.
            var isSet = validationContext.ObjectType.GetProperty(otherProperty)?.GetValue(validationContext.ObjectInstance)?.ToString();

            if ((value?.ToString()).HasNoValue() && isSet.HasNoValue())
            {
                var otherPropInfo = validationContext.ObjectType.GetProperty(otherProperty);

                var otherDisplayAttribute = otherPropInfo?
                    .GetCustomAttributes(typeof(DisplayNameAttribute), true)
                    .FirstOrDefault() as DisplayNameAttribute;

                var memberPropInfo = validationContext.ObjectType.GetProperty(validationContext.MemberName!);

                var displayAttribute = memberPropInfo?
                    .GetCustomAttributes(typeof(DisplayNameAttribute), true)
                    .FirstOrDefault() as DisplayNameAttribute;

                // Replaces any ErrorMessage given where the attribute is applied. For example, To
                // Name and To Firm give "To Name requires a value when To Firm is missing".
                ErrorMessage = displayAttribute?.DisplayName + " requires a value when " + otherDisplayAttribute?.DisplayName + " is missing";
                // Ties the failure to the validated member's name instead of to the whole object.
                return new ValidationResult(ErrorMessage, new List<string> { validationContext.MemberName! });
            }
            else
            {
                return ValidationResult.Success!;
            }
        }
    }
}
