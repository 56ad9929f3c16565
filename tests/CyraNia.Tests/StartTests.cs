/*
 * Checks what a start of the app leaves behind and what it sends: the SQLite database and settings
 * in the test's data folder, the device registered with the test API and, when a saved user
 * exists, the automatic login and its log entry. It also exercises SQLiteManager's user rows and
 * ServiceManager's failure messages directly, without any page.
 */
using System.IO;
using System.Linq;
using CyraNia.Helpers.Enums;
using CyraNia.Models;
using CyraNia.Providers;
using CyraNia.Views;
using Xamarin.Forms;
using Xunit;

namespace CyraNia.Tests
{
    public class StartTests : AppTest
    {
        [Fact]
        public void StartsOnHomeWithoutLoginAndSavesTheSettings()
        {
            Start();

            var main = Assert.IsType<NavigationPage>(Phone.App.MainPage);
            Assert.IsType<HomePage>(main.CurrentPage);
            Assert.False(App.UserIsLogged);
            Assert.NotNull(App.User);
            Assert.True(new SQLiteManager().SettingsGet().SendNotification);
            Assert.True(File.Exists(Path.Combine(DataDir, "CyraNia.db3")));
            WaitUntil(() => Data.Devices.Count > 0);
            var device = Data.Devices.Single();
            // Signed out, the device is registered under the ID kept in push-device-id with
            // PatientID 0, and no log is written.
            Assert.Equal(File.ReadAllText(Path.Combine(DataDir, "push-device-id")), device.GetProperty("DeviceID").GetString());
            Assert.Equal(0, device.GetProperty("PatientID").GetInt32());
            Assert.Empty(Data.Logs);
        }

        [Fact]
        public void StartsWithTheSavedLogin()
        {
            Directory.CreateDirectory(DataDir);
            var saved = new UserModel { PatientID = 1001, FirstName = "Elif", LastName = "Yılmaz" };
            // The user is written before the start so the app finds it; UserInsert gives 1 for the
            // single row added.
            Assert.Equal(1, new SQLiteManager().UserInsert(saved));

            Start();

            Assert.True(App.UserIsLogged);
            Assert.Equal(saved.UserId, App.User.UserId);
            Assert.Equal("Yılmaz", App.User.LastName);
            WaitUntil(() => Data.Devices.Count > 0 && Data.Logs.Count > 0);
            Assert.Equal(1001, Data.Devices.Single().GetProperty("PatientID").GetInt32());
            Assert.Equal("Uygulamayı açtı", Data.Logs.Single().GetProperty("Description").GetString());
        }

        [Fact]
        public void SavedUserIsUpdatedAndDeleted()
        {
            Directory.CreateDirectory(DataDir);
            var db = new SQLiteManager();
            Assert.Null(db.UserGet());
            var user = new UserModel { PatientID = 7, Rebond = 1 };
            db.UserInsert(user);
            user.Rebond = 3;
            db.UserUpdate(user);
            Assert.Equal(3, db.UserGet().Rebond);
            db.UserDeleteAll();
            Assert.Null(db.UserGet());
        }

        [Fact]
        public void FailedRequestsComeBackAsAMessageNotAnException()
        {
            Start();
            var manager = new ServiceManager();
            // A missing file gives a failed result; an image that is served successfully still
            // fails, because the answer is not JSON.
            Assert.False(Await(manager.MakeRequest(HttpRequestType.GET, "files/missing.png")).Result);
            var notJson = Await(manager.MakeRequest(HttpRequestType.GET, "files/xray.png"));
            Assert.False(notJson.Result);
            Assert.Equal("Sunucudan geçersiz yanıt alındı.", notJson.Message);

            StopApi();
            // With the API stopped, the refused connection also comes back as a failed result with
            // a message, not as an exception.
            var refused = Await(manager.MakeRequest(HttpRequestType.GET, "api/GetAnnouncement"));
            Assert.False(refused.Result);
            Assert.StartsWith("Sunucuya bağlanılamadı", refused.Message);
        }
    }
}
