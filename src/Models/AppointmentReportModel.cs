/*
 * Pairs a name with a list of dates; both start null.
 */
using System;
using System.Collections.Generic;

namespace CyraNia.Models
{
    public class AppointmentReportModel
    {
        public string Name { get; set; }
        public List<DateTime> Dates { get; set; }
    }
}
