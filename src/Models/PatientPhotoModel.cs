/*
 * An image path string paired with a type name string.
 */
namespace CyraNia.Models
{
    public class PatientPhotoModel
    {
        public string ImagePath { get; set; }
        public string TypeName { get; set; }
    }
}
