/*
 * Notification with its creation time, a short text and the full content.
 */
using System;

namespace CyraNia.Models
{
    public class NotificationModel
    {
        public DateTime CreatedDatetime { get; set; }
        public string ShortContent { get; set; }
        public string Content { get; set; }
    }
}
