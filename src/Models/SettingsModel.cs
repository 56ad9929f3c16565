using SQLite;

namespace CyraNia.Models
{
    /// <summary>
    /// SQLite settings row: an auto-numbered ID plus a notification on/off flag.
    /// </summary>
    public class SettingsModel
    {
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }
        public bool SendNotification { get; set; }
    }
}
