using SQLite;

namespace CyraNia.Models
{
    /// <summary>
    /// The signed-in patient, saved as one SQLite row.
    /// </summary>
    public class UserModel : PatientInfoModel
    {
        [PrimaryKey, AutoIncrement]
        public int UserId { get; set; }
    }
}
