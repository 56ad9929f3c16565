/*
 * Sign-up details: first and last name, email and cell phone number.
 */
namespace CyraNia.Models
{
    public class SignUpModel
    {
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string Email { get; set; }
        public string CellPhone { get; set; }
    }
}
