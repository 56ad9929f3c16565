/*
 * Backs the profile screen. On construction it logs a page-open event and starts loading the
 * patient record through the inherited UpdateUserInfo, exposing it as PatientInfo once it arrives.
 * The password-change command first checks that both new entries match. It then sends MD5 strings
 * of the old and new passwords with the PatientID. On success it clears the three bound password
 * fields.
 */
using CyraNia.Helpers;
using Enums = CyraNia.Helpers.Enums;
using CyraNia.Models;
using CyraNia.Services;
using MvvmHelpers.Commands;
using System;

namespace CyraNia.ViewModels.Account
{
    public class AccountViewModel : AccountBaseViewModel
    {
        public Command ChangePasswordCommand { get; }

        PatientInfoModel _patientInfo;
        string _oldPassword;
        string _newPassword;
        string _newPasswordAgain;

        public AccountViewModel()
        {
            TrackEvent("Profile", "Main", "Profil sayfasını açtı");

            // Not awaited, so the constructor returns before the data arrives. PatientInfo stays
            // null until the change notification raised at the end of the load.
            InitDataFromServer();
            ChangePasswordCommand = new Command(ChangePassword);
        }

        async void ChangePassword()
        {
            IsBusy = true;

            // Compares the raw strings, so two untouched (null) new-password fields count as a
            // match.
            if (_newPassword != _newPasswordAgain)
            {
                await DisplayMessage("Girmiş olduğunuz yeni şifreler eşleşmemektedir. Lütfen kontrol ederek tekrar deneyiniz.");
                IsBusy = false;
                return;
            }

            var param = new ChangePasswordModel
            {
                PatientId = App.User.PatientID,
                OldPassword = MD5.GetMd5String(_oldPassword),
                NewPassword = MD5.GetMd5String(_newPassword)
            };

            var response = await App.ServiceManager.MakeRequest(Enums.HttpRequestType.POST, "api/ChangePassword", param,true);
            if (response.Result)
            {
                await DisplayMessage("Şifreniz başarıyla değiştirilmiştir.");
                // Sets the public properties rather than the fields, so change notifications fire
                // and the bound entry boxes clear.
                OldPassword = string.Empty;
                NewPassword = string.Empty;
                NewPasswordAgain = string.Empty;
            }
            else
            {
                await DisplayMessage("Şifre değiştirilirken bir hata oluştu! Lütfen daha sonra tekrar deneyiniz!");
            }


            IsBusy = false;
        }

        async void InitDataFromServer()
        {
            IsBusy = true;

            _patientInfo = await UpdateUserInfo();
            // Raised by hand because PatientInfo has no setter. It also fires when the load failed
            // and the value is null.
            OnPropertyChanged(nameof(PatientInfo));


            IsBusy = false;
        }

        public PatientInfoModel PatientInfo
        {
            get => _patientInfo;
        }

        public string OldPassword { get => _oldPassword; set => SetProperty(ref _oldPassword, value); }
        public string NewPassword { get => _newPassword; set => SetProperty(ref _newPassword, value); }
        public string NewPasswordAgain { get => _newPasswordAgain; set => SetProperty(ref _newPasswordAgain, value); }
    }
}
