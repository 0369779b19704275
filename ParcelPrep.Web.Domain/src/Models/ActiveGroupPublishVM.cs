/*
 * Carries a request to publish an active group from a required start date, with an optional end
 * date that stays null unless set, and a description.
 */
using System;
using System.ComponentModel.DataAnnotations;
 
namespace ParcelPrep.Web.Domain.Models
{
    public class ActiveGroupPublishVM
    {
        public int ActiveGroupId { get; set; }

        [Required(ErrorMessage = "Please select a valid start date")]
        public DateTime StartDate { get; set; }

        public DateTime? EndDate { get; set; } = null;

        public string Description { get; set; }
    }
}
