/*
 * Sets up the app at startup: it registers the Syncfusion license, creates the shared service and
 * SQLite managers, and loads the saved settings and user. A stored user counts as logged in. It
 * then picks the first page, starts the storage permission checks, and sets up OneSignal push with
 * a handler that chooses a page from the payload. When OneSignal supplies the device's ids, it
 * posts device details to api/SetDevice. The static fields are app-wide state that other code
 * reads once the constructor has run.
 */
using CyraNia.Helpers;
using CyraNia.Models;
using CyraNia.Providers;
using CyraNia.Views;
using CyraNia.Views.Account;
using Com.OneSignal;
using Com.OneSignal.Abstractions;
using Syncfusion.Licensing;
using System.Collections.Generic;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CyraNia
{
    public partial class App : Application
    {
        /// <summary>
        /// These statics are only filled in by the App constructor, so they hold null or default
        /// values until an App has been built.
        /// </summary>
        public static SQLiteManager DbManager;
        public static ServiceManager ServiceManager;
        public static UserModel User;
        public static SettingsModel Settings;
        public static bool UserIsLogged = false;
        public static string DeviceIdForNotification = string.Empty;
        /// <summary>
        /// A non-null defaultPage replaces the usual start page, which is HomePage inside a
        /// NavigationPage.
        /// </summary>
        public App(Page defaultPage = null)
        {
            InitializeComponent();
            SyncfusionLicenseProvider.RegisterLicense(Constant.SyncfusionLicenceKey);
            Device.SetFlags(new[] { "Expander_Experimental" });
            ServiceManager = new ServiceManager();
            DbManager = new SQLiteManager();
            // Settings must be loaded here because the IdsAvailable callback later reads
            // Settings.SendNotification.
            Settings = DbManager.SettingsGet();
            // User gets the stored user when there is one; otherwise it gets an empty UserModel,
            // so User is never null and UserIsLogged stays false.
            if ((User = DbManager.UserGet()) != null)
            {
                UserIsLogged = true;
            }
            else
            {
                User = new UserModel();
            }
            // MainPage has to be set before CheckRequiredPermission runs, because that method
            // shows its alerts on MainPage.
            MainPage = defaultPage == null ? new NavigationPage(new HomePage()) : defaultPage;
            // The async void call is not awaited, so setting up push goes ahead while the
            // permission prompts are still open.
            CheckRequiredPermission();
            OneSignal.Current.StartInit(Constant.OneSignalAppId)                
                .Settings(new Dictionary<string, bool>() { { IOSSettings.kOSSettingsKeyAutoPrompt, false }, { IOSSettings.kOSSettingsKeyInAppLaunchURL, false } })
                .HandleNotificationOpened(result =>
                {
                    var payload = result.notification.payload;
                    var additionalData = payload.additionalData;
                    string message = payload.body;                     
                    System.Console.WriteLine("HandleNotificationOpened: " + message);
                    var nextPage = new NavigationPage(new NotificationPage());
                    // With additionalData, only a logged-in user is moved. The keys are checked in
                    // order treatmentNote, appointment, then conversationpush, and the first match
                    // wins; with none of them the user goes to NotificationPage. A logged-out user
                    // stays on the current page. With no additionalData at all, NotificationPage
                    // is shown whatever the login state.
                    if (additionalData != null)
                    {
                        if (UserIsLogged)
                        {
                            if (additionalData.ContainsKey("treatmentNote"))
                            {
                                nextPage = new NavigationPage(new NotePage());
                            }
                            else if (additionalData.ContainsKey("appointment"))
                            {
                                nextPage = new NavigationPage(new AppointmentPage());
                            }
                            else if (additionalData.ContainsKey("conversationpush"))
                            {
                                nextPage = new NavigationPage(new ConversationPage());
                            }
                            Current.MainPage = nextPage;
                        }
                    }
                    else
                    {
                        Current.MainPage = nextPage;
                    }
                })
                .EndInit();
            OneSignal.Current.RegisterForPushNotifications();          
            Device.BeginInvokeOnMainThread(async () =>
            {             
                // This callback runs once OneSignal has the device's userId and push token.
                OneSignal.Current.IdsAvailable((userId, pushToken) =>
                {
                    DeviceIdForNotification = userId;
                    var device = new DeviceModel()
                    {
                        DeviceID = userId,
                        Manufacturer = DeviceInfo.Manufacturer,
                        AppVersion = AppInfo.VersionString,
                        Model = DeviceInfo.Model,
                        Platform = DeviceInfo.Platform.ToString(),
                        OSVersion = DeviceInfo.VersionString,
                        SendNotification = Settings.SendNotification
                    };
                    // PatientID and the tracking event are added only for a logged-in user, but
                    // the device is posted either way.
                    if (UserIsLogged)
                    {
                        device.PatientID = User.PatientID;
                        ServiceManager.TrackEvent(new LogModel
                        {
                            PatientID = App.User.PatientID,
                            Channel = "App",
                            Category = "App",
                            SubCategory = "Main",
                            Description = $"Uygulamayı açtı"
                        });
                    }
                    ServiceManager.MakeRequest(Helpers.Enums.HttpRequestType.POST, "api/SetDevice", device, true);                    
                });             
            });
        }

        static void HandleNotificationOpened(OSNotificationOpenedResult result)
        {

        }
        /// <summary>
        /// The two permissions are checked one after another. A refusal shows an alert and then
        /// moves on, so both checks always run.
        /// </summary>
        private async void CheckRequiredPermission()
        {
            if (!await PermissionHelper.GetPermission<Xamarin.Essentials.Permissions.StorageWrite>())
            {
                await MainPage.DisplayAlert(Constant.MBoxTitle, "Uygulamanın doğru çalışabilmesi için kayıt yerini kullanma iznine ihtiyacı vardır", "Kapat");
            }
           
            if (!await PermissionHelper.GetPermission<Xamarin.Essentials.Permissions.StorageRead>())
            {
                await MainPage.DisplayAlert(Constant.MBoxTitle, "Uygulamanın doğru çalışabilmesi için kayıt yerini kullanma iznine ihtiyacı vardır", "Kapat");
            }            
        }
        protected override void OnStart()
        {
        }

        protected override void OnSleep()
        {
        }

        protected override void OnResume()
        {            
        }
    }
}
