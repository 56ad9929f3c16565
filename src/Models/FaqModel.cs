/*
 * A question paired with its answer text, both plain strings.
 */
namespace CyraNia.Models
{
    public class FaqModel
    {
        public string Question { get; set; }
        public string Answer { get; set; }
    }
}
