using CyraNia.Helpers;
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
        }

        public SignUpModel NewUser
        {
            get => _newUser;
            set => SetProperty(ref _newUser, value);
        }
    }
}
