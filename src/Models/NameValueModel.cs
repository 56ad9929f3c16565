/*
 * Name and value strings; NameAsDate parses Name with the invariant culture on every read and
 * throws if Name is null or not a date.
 */
using System;
using System.Globalization;

namespace CyraNia.Models
{
    public class NameValueModel
    {
        public string Name { get; set; }
        public string Value { get; set; }
        public DateTime NameAsDate => DateTime.Parse(Name, CultureInfo.InvariantCulture);
    }
}
