/*
 * Holds billing contact and bank account details from a form, checked by data-annotation
 * attributes. Name and address fields are always required, while the bank account fields are
 * required only when PaymentMethodType is BankAccount.
 */
using ParcelPrep.Web.Shared.Attributes;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;

namespace ParcelPrep.Web.Shared.Models
{
    public class BillingInformation
    {
        [RequiredIfPaymentMethodType("PaymentMethodType", PaymentMethodType.BankAccount)]
        [DisplayName("Routing Number")]
        public string RoutingNumber { get; set; }
        [RequiredIfPaymentMethodType("PaymentMethodType", PaymentMethodType.BankAccount)]
        [DisplayName("Account Number")]
        public string AccountNumber { get; set; }
        /// <summary>
        /// Besides the conditional requirement, this field is checked against AccountNumber, which
        /// is named here by a string. Renaming AccountNumber therefore needs this argument changed
        /// too.
        /// </summary>
        [RequiredIfPaymentMethodType("PaymentMethodType", PaymentMethodType.BankAccount)]
        [RequiredToMatch("AccountNumber")]
        [DisplayName("Account Number Confirmation")]
        public string AccountNumberConfirmation { get; set; }
        [RequiredIfPaymentMethodType("PaymentMethodType", PaymentMethodType.BankAccount)]
        [DisplayName("Account Type")]
        public string AccountType { get; set; }
        [RequiredIfPaymentMethodType("PaymentMethodType", PaymentMethodType.BankAccount)]
        [DisplayName("Name On Account")]
        public string NameOnAccount { get; set; }
        [Required(ErrorMessage = "First Name is required")]
        public string FirstName { get; set; }
        [Required(ErrorMessage = "Last Name is required")]
        public string LastName { get; set; }
        /// <summary>
        /// Company, Address2 and PhoneNumber have no validation attribute and may be left empty.
        /// </summary>
        public string Company { get; set; }
        [Required(ErrorMessage = "Address is required")]
        public string Address1 { get; set; }
        public string Address2 { get; set; }
        [Required(ErrorMessage = "City is required")]
        public string City { get; set; }
        [Required(ErrorMessage = "State is required")]
        public string State { get; set; }
        [Required(ErrorMessage = "Zip Code is required")]
        public string PostalCode { get; set; }
        [Required(ErrorMessage = "Country is required")]
        public string Country { get; set; }
        public string PhoneNumber { get; set; }

        /// <summary>
        /// The bank account attributes refer to this property by the string "PaymentMethodType", so
        /// renaming it requires updating those arguments.
        /// </summary>
        public PaymentMethodType PaymentMethodType { get; set; }
    }
}
