/*
 * Common base for the app's view models. It supplies navigation and link-opening commands, event
 * logging tied to the current patient, a message-box helper and shared display values. Navigation
 * turns a page-name string into a type under Constant.Namespace, rewriting some names by login
 * state. It pushes a new instance only when that type differs from the page on top of the stack.
 * Logout also runs through this push path: it clears App.User and the stored users, then resets
 * MainPage to a new home page.
 */
using System;
using System.Threading.Tasks;
using CyraNia.Helpers;
using CyraNia.Models;
using CyraNia.Services;
using MvvmHelpers;
using MvvmHelpers.Commands;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace CyraNia.ViewModels
{
    public class AppBaseViewModel : BaseViewModel
    {
        string _userButtonText;

        public MvvmHelpers.Commands.Command<string> NavigationPushCommand { get; }
        public MvvmHelpers.Commands.Command NavigationPopCommand { get; }
        public MvvmHelpers.Commands.Command OpenUrlCommand { get; }

        public AppBaseViewModel()
        {
            NavigationPushCommand = new MvvmHelpers.Commands.Command<string>(NavigationPushHelper);
            NavigationPopCommand = new MvvmHelpers.Commands.Command(NavigationPopHelper);
            OpenUrlCommand = new MvvmHelpers.Commands.Command<string>(OpenUrlHelper);

            // Default label for the user button; later changes go through UserButtonText so
            // bindings are notified.
            _userButtonText = "Tedavim";
        }

        /// <summary>
        /// Each event carries the current PatientID and the fixed channel "App", plus the three
        /// caller-supplied texts.
        /// </summary>
        public async Task TrackEvent(string category, string subCategory, string description)
        {
            App.ServiceManager.TrackEvent(new LogModel
            {
                PatientID = App.User.PatientID,
                Channel = "App",
                Category = category,
                SubCategory = subCategory,
                Description = description
            });
        }

        async void NavigationPushHelper(string pageName)
        {
            try
            {
                // Login and treatment requests are swapped by login state. A logged-in user asking
                // for login goes to the account page, and a logged-out user asking for treatment
                // goes to login.
                if(pageName.Equals("Views.LoginPage") && App.UserIsLogged)
                {
                    pageName = "Views.Account.AccountPage";
                }
                else if(pageName.Equals("Views.Account.MyTreatmentPage") && !App.UserIsLogged)
                {
                    pageName = "Views.LoginPage";
                }
                else if (pageName.Equals("Views.LogoutPage") && App.UserIsLogged)
                {
                    // pageName keeps its value after logout, so the lookup below still runs, now
                    // against the new home page's stack.
                    TrackEvent("Login", "Logout", "Oturum kapatıldı");

                    App.UserIsLogged = false;
                    App.User = new UserModel();
                    App.DbManager.UserDeleteAll();
                    Application.Current.MainPage = new NavigationPage(new Views.HomePage());
                }

                int count = Application.Current.MainPage.Navigation.NavigationStack.Count;
                // Recovers the top page's type from its ToString text, which is the full type name
                // unless the page overrides ToString. If this yields null, the comparison below
                // still allows the push.
                Type topPageType = Type.GetType(Application.Current.MainPage.Navigation.NavigationStack[(count - 1)].ToString());
                // For example, "Views.LoginPage" is looked up as Constant.Namespace followed by
                // ".Views.LoginPage". An unknown name gives null and nothing is pushed.
                Type type = Type.GetType($"{Constant.Namespace}.{pageName}");
                if (type != null && type != topPageType)
                {
                    await Application.Current.MainPage.Navigation.PushAsync(Activator.CreateInstance(type) as Page);
                }
            }
            catch(Exception ex)
            {
                // Any exception in the block, including one from a null pageName, shows the same
                // page-not-found alert.
                await Application.Current.MainPage.DisplayAlert(Constant.MBoxTitle, "Sayfa bulunamadı!", "Kapat");
            }
        }

        async void NavigationPopHelper()
        {
            try
            {
                 await Application.Current.MainPage.Navigation.PopAsync();
            }
            catch (Exception ex)
            {
                // Any exception from the pop is reported with the same page-not-found alert.
                await Application.Current.MainPage.DisplayAlert(Constant.MBoxTitle, "Sayfa bulunamadı!", "Kapat");
            }
        }

        async void OpenUrlHelper(string url)
        {
            // Null or empty URLs are ignored; a malformed one makes the Uri constructor throw.
            if (!string.IsNullOrEmpty(url))
            {
                await Launcher.OpenAsync(new Uri(url));
            }
        }

        public async Task DisplayMessage(string message)
        {
            await Application.Current.MainPage.DisplayAlert(Constant.MBoxTitle, message, "Tamam");
        }

        public string UserButtonText
        {
            get => _userButtonText;
            set => SetProperty(ref _userButtonText, value);
        }

        public bool UserIsLogged
        {
            get => App.UserIsLogged;
        }

        public string AppVersionText
        {
            // Android shows the version name and other platforms show the build number, each
            // prefixed with "ver.".
            get => DeviceInfo.Platform == DevicePlatform.Android ? $"ver. {AppInfo.VersionString}" : $"ver. {AppInfo.BuildString}";
        }
    }
}
