/*
 * Bundles one conversation with its message list; both start null until set.
 */
using System.Collections.Generic;

namespace CyraNia.Models
{
    public class ConversationDetailModel
    {
        public ConversationModel ConversationDetail { get; set; }
        public List<ConversationMessageModel> Messages { get; set; }
    }
}
