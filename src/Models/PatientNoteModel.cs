/*
 * Patient note in two forms: a short version and the full text.
 */
namespace CyraNia.Models
{
    public class PatientNoteModel
    {
        public string ShortNote { get; set; }
        public string Note { get; set; }
    }
}
