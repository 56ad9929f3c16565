/*
 * Patient profile: identity and contact fields, the current appointment, treatment money figures
 * as decimals, the next and last appointment details, and two counters. UserModel inherits every
 * property here and is saved as an SQLite row, so adding or renaming a property also changes that
 * table's columns.
 */
using System;

namespace CyraNia.Models
{
    public class PatientInfoModel
    {
        public int PatientID { get; set; }
        public string ProtocolNo { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string PhoneNumber { get; set; }
        public string Email { get; set; }
        public DateTime? BirthDate { get; set; }
        public DateTime? AppointmentDate { get; set; }
        public TimeSpan? AppointmentTime { get; set; }
        public decimal TotalPayment { get; set; }
        public decimal TreatmentDiscount { get; set; }
        public decimal TreatmentPrice { get; set; }
        /// <summary>
        /// Tells whether the NextAppointment fields below describe a real appointment; they are
        /// nullable and may be null when it is false.
        /// </summary>
        public bool NextAppointmentSpecified { get; set; }
        public DateTime? NextAppointmentDate { get; set; }
        public TimeSpan? NextAppointmentStartTime { get; set; }
        public TimeSpan? NextAppointmentFinishTime { get; set; }
        public string NextAppointmentClinic { get; set; }
        /// <summary>
        /// The same pairing as NextAppointmentSpecified, for the LastAppointment fields.
        /// </summary>
        public bool LastAppointmentSpecified { get; set; }
        public DateTime? LastAppointmentDate { get; set; }
        public TimeSpan? LastAppointmentStartTime { get; set; }
        public TimeSpan? LastAppointmentFinishTime { get; set; }
        public double Cleanliness { get; set; }
        public int Rebond { get; set; }
    }
}
