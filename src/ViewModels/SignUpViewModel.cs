/*
 * Backs the sign-up form. The view fills the bound SignUpModel, and the command posts it exactly
 * as it stands. Whatever message the server returns is shown, whether or not the request
 * succeeded.
 */
using CyraNia.Helpers;
using Enums = CyraNia.Helpers.Enums;
using CyraNia.Models;
using CyraNia.Services;
using MvvmHelpers.Commands;
using Newtonsoft.Json;
using Xamarin.Essentials;

namespace CyraNia.ViewModels
{
    public class SignUpViewModel : AppBaseViewModel
    {
        public Command SignUpButtonCommand { get; }

        SignUpModel _newUser;

        public SignUpViewModel()
        {
            SignUpButtonCommand = new Command(SignUp);
            _newUser = new SignUpModel();
        }

        async void SignUp()
        {
            IsBusy = true;

            // There is no local validation, so fields the view left unset are sent with their
            // default values.
            var response = await App.ServiceManager.MakeRequest(Enums.HttpRequestType.POST, "api/SignUp", _newUser);
            await DisplayMessage(response.Message);

            IsBusy = false;
        }

        public SignUpModel NewUser
        {
            get => _newUser;
            set => SetProperty(ref _newUser, value);
        }
    }
}
