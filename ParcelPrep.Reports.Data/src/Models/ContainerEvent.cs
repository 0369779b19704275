/*
 * Records one event for a container, with a type, status, source and a 100-character description.
 * Both keys are nullable, so an event can exist without a container or a web job event.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace ParcelPrep.Reports.Data.Models
{
    public class ContainerEvent : Entity
    {
        public int? FkContainerId { get; set; }
        
        public int? FkWebJobEventId { get; set; }

        [StringLength(36)]
        public string ContainerIdCosmos { get; set; }

        [StringLength(50)]
        public string Type { get; set; }

        [StringLength(50)]
        public string Status { get; set; }

        [StringLength(50)]
        public string Source { get; set; }

        [StringLength(100)]
        public string Description { get; set; }

        public virtual Container FkContainer { get; set; }
        
        public virtual WebJobEvent FkWebJobEvent { get; set; }
    }
}
