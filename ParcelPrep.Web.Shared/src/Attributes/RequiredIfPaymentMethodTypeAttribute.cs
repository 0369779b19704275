/*
 * Makes a member required only while another property on the same object equals the payment method
 * type passed to the constructor. IsValid reads that property by reflection and compares it. On a
 * match, it fails when HasNoValue holds for the member's string form, naming the member by its
 * DisplayName attribute.
 */
using ParcelPrep.Web.Shared.Models;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Reflection;
using DaldeZoCore.Common.Utilities;

namespace ParcelPrep.Web.Shared.Attributes
{
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Parameter, AllowMultiple = false)]
    public class RequiredIfPaymentMethodTypeAttribute : ValidationAttribute
    {
        private readonly string property;

        private readonly PaymentMethodType paymentMethodType;

        /// <summary>
        /// This property is private and has the same name as the inherited ErrorMessage, so it
        /// hides that member inside this class. Assignments here leave the base property unchanged.
        /// </summary>
        private string ErrorMessage { get; set; } = string.Empty;

        /// <summary>
        /// Custom validator that requires a value when the given property holds the given payment method type.
        /// </summary>
        /// <param name="property"></param>
        /// <param name="paymentMethodType"></param>
        public RequiredIfPaymentMethodTypeAttribute(string property, PaymentMethodType paymentMethodType)
        {
            this.property = property;
            this.paymentMethodType = paymentMethodType;
        }

        protected override ValidationResult IsValid(object? value, ValidationContext validationContext)
        {
            // The unboxing cast throws if the named property is missing or holds null, so that
            // property must exist and hold a PaymentMethodType.
            var currentPaymentMethodType = (PaymentMethodType)validationContext.ObjectType.GetProperty(property)?.GetValue(validationContext.ObjectInstance);
            var memberPropInfo = validationContext.ObjectType.GetProperty(validationContext.MemberName!);

            var displayAttribute = memberPropInfo?.GetCustomAttributes(typeof(DisplayNameAttribute), true)
                .FirstOrDefault() as DisplayNameAttribute;

            // When the types differ, the member is not checked at all and any value, including
            // none, passes.
            if (currentPaymentMethodType == paymentMethodType)
            {
                if ((value?.ToString()).HasNoValue())
                {
                    ErrorMessage = displayAttribute?.DisplayName + " is required";
                    // Example: with the attribute set to CreditCard, the property holding
                    // CreditCard and the member null, the result reads "<display name> is
                    // required" on this member.
                    return new ValidationResult(ErrorMessage, new List<string> { validationContext.MemberName! });
                }
            }

            return ValidationResult.Success!;
        }
    }
}
