/*
 * Wraps a single conversation ID, which is zero until set.
 */
namespace CyraNia.Models
{
    public class ConversationModel
    {
        public int ConversationId { get; set; }
    }
}
