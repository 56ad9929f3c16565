/*
 * Username and password pair as plain strings, with no validation.
 */
namespace CyraNia.Models
{
    public class LoginModel
    {
        public string Username { get; set; }
        public string Password { get; set; }
    }
}
