/*
 * Drives the app as a user would, through AppTest's tap and type commands. After each step it
 * checks the page on top, the screen text, the ALERT lines in the platform output and what the
 * test API received. Logins, logouts and password changes are followed through to the saved SQLite
 * user and, where it matters, to a fresh start on the same data folder.
 */
using System.Linq;
using CyraNia.Providers;
using CyraNia.Views;
using CyraNia.Views.Account;
using Xunit;

namespace CyraNia.Tests
{
    public class AccountTests : AppTest
    {
        [Fact]
        public void LoginChecksTheFieldsAndSavesTheUser()
        {
            Start();
            Run("tap Hesabım");
            Assert.IsType<LoginPage>(Shown);
            Assert.DoesNotContain("Tedavim", Screen);

            // Only the password is filled in, so the check on the empty user name is the one that
            // fires.
            Run("type Şifre demo1234", "tap Giriş Yap");
            Assert.Contains("ALERT CyraNia: Kullanıcı adı boş geçilemez!", Phone.Platform.Output);
            Run("type Kullanıcı Adı demo", "type Şifre yanlis", "tap Giriş Yap");
            Assert.Contains("ALERT CyraNia: Kullanıcı adı veya şifre hatalı!", Phone.Platform.Output);
            Assert.IsType<LoginPage>(Shown);

            // The user name field still holds demo from the previous step, so retyping just the
            // password completes a valid login.
            Run("type Şifre demo1234", "tap Giriş Yap");
            Assert.IsType<HomePage>(Shown);
            Assert.Contains("Tedavim", Screen);
            Assert.Contains("Mesajlarım", Screen);
            Assert.Equal(1001, new SQLiteManager().UserGet().PatientID);
            // The log is sent without the app waiting on it, so the test polls for it, for up to
            // about two seconds (100 tries of 0.02 s).
            WaitUntil(() => Data.Logs.Count > 0);
            Assert.Contains(Data.Devices, d => d.GetProperty("PatientID").GetInt32() == 1001);
            Assert.Equal("Oturum açıldı", Data.Logs.Single().GetProperty("Description").GetString());

            // A second start on the same data folder reads the saved user back, so the app opens
            // already signed in.
            Start();
            Assert.True(App.UserIsLogged);
            Assert.Equal("Elif", App.User.FirstName);
        }

        [Fact]
        public void LogoutClearsTheSavedUser()
        {
            StartSignedIn();
            Run("tap Tedavim", "tap Çıkış");

            Assert.IsType<HomePage>(Shown);
            Assert.Single(Phone.App.MainPage.Navigation.NavigationStack);
            Assert.Null(new SQLiteManager().UserGet());
            Assert.DoesNotContain("Tedavim", Screen);
            Start();
            Assert.False(App.UserIsLogged);
        }

        [Fact]
        public void SignUpSendsTheFormAndShowsTheAnswer()
        {
            Start();
            Run("tap Hesabım", "tap Üye Ol");
            Assert.IsType<SignUpPage>(Shown);
            Run("type Adınız Ali", "type Soyadınız Kaya", "type E-Posta Adresiniz ali@example.com", "type Telefon Numaranız 05001112233", "tap Kayıt Ol");

            var request = Data.SignUps.Single();
            Assert.Equal("Ali", request.GetProperty("FirstName").GetString());
            Assert.Equal("Kaya", request.GetProperty("LastName").GetString());
            Assert.Equal("ali@example.com", request.GetProperty("Email").GetString());
            Assert.Equal("05001112233", request.GetProperty("CellPhone").GetString());
            Assert.Contains("ALERT CyraNia: Üyelik talebiniz alınmıştır.", Phone.Platform.Output);
        }

        [Fact]
        public void AccountShowsThePatientAndChangesThePassword()
        {
            StartSignedIn();
            Run("tap Hesabım");
            Assert.IsType<AccountPage>(Shown);
            foreach (var text in new[] { "Elif Yılmaz", "2024-0153", "0500 555 12 34", "elif.yilmaz@example.com", "17.05.1994" })
                Assert.Contains(text, Screen);

            Run("type Mevcut Şifre demo1234", "type Yeni Şifre yeni123", "type Yeni Şifre (Tekrar) yeni124", "tap Şifremi Değiştir");
            Assert.Contains("ALERT CyraNia: Girmiş olduğunuz yeni şifreler eşleşmemektedir.", Phone.Platform.Output);
            Assert.DoesNotContain("Şifre değiştirilirken", Phone.Platform.Output);

            // Yeni Şifre still holds yeni123, so retyping the repeat makes both new fields match
            // and leaves only the current password wrong.
            Run("type Mevcut Şifre yanlis", "type Yeni Şifre (Tekrar) yeni123", "tap Şifremi Değiştir");
            Assert.Contains("ALERT CyraNia: Şifre değiştirilirken bir hata oluştu!", Phone.Platform.Output);

            Run("type Mevcut Şifre demo1234", "tap Şifremi Değiştir");
            Assert.Contains("ALERT CyraNia: Şifreniz başarıyla değiştirilmiştir.", Phone.Platform.Output);
            // After a successful change the new password entry is shown empty.
            Assert.Contains("{Yeni Şifre: }", Screen);

            Run("tap Çıkış");
            // The old password no longer works: the login page stays on top until the new one is
            // used.
            LogIn("demo1234");
            Assert.IsType<LoginPage>(Shown);
            Run("type Şifre yeni123", "tap Giriş Yap");
            Assert.IsType<HomePage>(Shown);
        }
    }
}
