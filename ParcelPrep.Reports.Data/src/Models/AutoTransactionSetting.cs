/*
 * Entity model for per-account settings of automated transactions: a threshold and an amount, each
 * with 18 digits and 2 decimals, an enabled flag, a billing reference, and the UTC time of the
 * last automated transaction.
 */
using Microsoft.EntityFrameworkCore;
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using DaldeZoCore.Common.Models.Financials;

namespace ParcelPrep.Reports.Data.Models
{
    /// <summary>
    /// The unique index allows at most one settings row for each AccountId.
    /// </summary>
    [Index(nameof(AccountId), IsUnique = true)]
    public class AutoTransactionSetting : Entity
    {
        [StringLength(50)]
        public string AccountId { get; set; }
        [StringLength(50)]
        public string BillingInfoId { get; set; }
        [Precision(18,2)]
        public decimal Threshold { get; set; }
        [Precision(18, 2)]
        public decimal Amount { get; set; }
        public DateTime? LastAutomatedTransactionDateUtc { get; set; }
        public bool Enabled { get; set; }
        [Column(TypeName = "nvarchar(30)")]
        public CreditCardPaymentOption? CreditCardPaymentOption { get; set; }
    }
}
