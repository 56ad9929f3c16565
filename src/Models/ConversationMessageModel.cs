/*
 * Flat record of one chat message: sender and recipient IDs, type, status, text, attachment fields
 * and two timestamps. The timestamps are kept as strings, so any date parsing is up to the reader.
 * MessageTypeId follows the MessageType enum's numbering.
 */
namespace CyraNia.Models
{
    public class ConversationMessageModel
    {
        public int ConversationId { get; set; }
        public bool HasAttacment { get; set; }
        public bool DeletedFrom { get; set; }
        public bool DeletedTo { get; set; }
        public string AttachmentUrl { get; set; }
        public bool IsDeleted { get; set; }
        /// <summary>
        /// Nullable, so an unset value stays null rather than false.
        /// </summary>
        public bool? IsFromAgent { get; set; }
        public string Message { get; set; }
        public int MessageFromId { get; set; }
        public int MessageStatusId { get; set; }
        public int MessageToId { get; set; }
        public int MessageTypeId { get; set; }
        public string SendedDatetime { get; set; }
        public string CreatedDatetime { get; set; }
        public string AttachmentData { get; set; }
        public string AttachmentType { get; set; }
    }
}
