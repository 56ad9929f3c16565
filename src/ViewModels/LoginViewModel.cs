/*
 * Handles sign-in. After checking that both fields are filled, it posts the credentials. On
 * success it replaces the stored user with the returned one, marks the app logged in, registers
 * this device for notifications and logs the login event. It then resets MainPage to a new home
 * page. A failed login shows the server's message.
 */
using CyraNia.Helpers;
using Enums = CyraNia.Helpers.Enums;
using CyraNia.Models;
using MvvmHelpers.Commands;
using Newtonsoft.Json;
using Xamarin.Essentials;

namespace CyraNia.ViewModels
{
    public class LoginViewModel : AppBaseViewModel
    {
        public Command LoginButtonCommand { get; }

        string _username;
        string _password;

        public LoginViewModel()
        {
            _username = string.Empty;
            _password = string.Empty;

            LoginButtonCommand = new Command(Login);
        }

        public string Username
        {
            get => _username;
            set => SetProperty(ref _username, value);
        }
        public string Password
        {
            get => _password;
            set => SetProperty(ref _password, value);
        }

        async void Login()
        {
            if (string.IsNullOrEmpty(_username))
            {
                // Only null or empty input is rejected here. IsBusy has not been set yet, so these
                // early returns need no reset.
                await DisplayMessage("Kullanıcı adı boş geçilemez!\nEn az 4 karakter olmalıdır!");
                return;
            }
            else if (string.IsNullOrEmpty(_password))
            {
                await DisplayMessage("Şifre boş geçilemez!\nEn az 4 karakter olmalıdır!");
                return;
            }

            IsBusy = true;

            LoginModel lUser = new LoginModel()
            {
                Username = _username,
                Password = _password
            };

            var response = await App.ServiceManager.MakeRequest(Enums.HttpRequestType.POST, "api/Login", lUser);
            if (response.Result)
            {
                var user = JsonConvert.DeserializeObject<UserModel>(response.Data.ToString());

                // Clears earlier rows first so the table holds only this user. The id returned by
                // the insert is then copied onto the model before it becomes App.User.
                App.DbManager.UserDeleteAll();
                var id = App.DbManager.UserInsert(user);
                user.UserId = id;
                App.User = user;
                // The flag is set after App.User is assigned, so code that checks it finds a
                // populated user.
                App.UserIsLogged = true;


                //Cihaz bilgileri
                var deviceManufacturer = DeviceInfo.Manufacturer;
                var appVersion = AppInfo.VersionString;
                var deviceModel = DeviceInfo.Model;
                var platformVersion = DeviceInfo.Platform.ToString();
                var osVersion = DeviceInfo.VersionString;


                // Sends the device details and App's notification id with notifications enabled.
                // The response is awaited but not checked, so a failure here does not stop the
                // login.
                DeviceModel device = new DeviceModel
                {
                    PatientID = App.User.PatientID,
                    DeviceID = App.DeviceIdForNotification,
                    Manufacturer = deviceManufacturer,
                    AppVersion = appVersion,
                    Model = deviceModel,
                    Platform = platformVersion,
                    OSVersion = osVersion,
                    SendNotification = true
                };

                await App.ServiceManager.MakeRequest(Enums.HttpRequestType.POST, "api/SetDevice", device,true);

                App.ServiceManager.TrackEvent(new LogModel
                {
                    PatientID = App.User.PatientID,
                    Channel = "App",
                    Category = "Login",
                    SubCategory = "Login",
                    Description = "Oturum açıldı"
                });

                // Replacing MainPage discards the login page's navigation stack.
                Xamarin.Forms.Application.Current.MainPage = new Xamarin.Forms.NavigationPage(new Views.HomePage());
            }
            else
            {
                // The server's message text is shown as received.
                await DisplayMessage(response.Message);
            }

            IsBusy = false;
        }
    }
}
