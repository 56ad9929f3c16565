/*
 * Carries a patient ID with the old and new password strings.
 */
namespace CyraNia.Models
{
    public class ChangePasswordModel
    {
        public int PatientId { get; set; }
        public string OldPassword { get; set; }
        public string NewPassword { get; set; }
    }
}
