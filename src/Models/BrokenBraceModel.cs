/*
 * Pairs a patient ID with a string list; the list starts null.
 */
using System.Collections.Generic;

namespace CyraNia.Models
{
    public class BrokenBraceModel
    {
        public int PatientID { get; set; }
        public List<string> BrokenBraces { get; set; }
    }
}
