/*
 * Log entry that ServiceManager.TrackEvent posts: patient ID, channel, category, subcategory and
 * description.
 */
namespace CyraNia.Models
{
    public class LogModel
    {
        public int PatientID { get; set; }
        public string Channel { get; set; }
        public string Category { get; set; }
        public string SubCategory { get; set; }
        public string Description { get; set; }
    }
}
