/*
 * Appointment record: an ID, an optional date and a display text.
 */
using System;

namespace CyraNia.Models
{
    public class AppointmentModel
    {
        public int AppointmentID { get; set; }
        public DateTime? AppointmentDate { get; set; }
        public string InfoString { get; set; }
    }
}
