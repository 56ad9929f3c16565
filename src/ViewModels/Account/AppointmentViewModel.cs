/*
 * Drives the appointment history screen. It loads the patient record, the appointment awaiting
 * confirmation and the past-appointment report, then decides which of the upcoming and the
 * confirmable appointments to show. The steps run in sequence: patient info comes first because
 * its next-appointment date feeds the comparison with the confirmable one. All property
 * notifications are raised together at the end. Confirming posts the appointment id, refreshes the
 * user record and pops the page.
 */
using CyraNia.Helpers;
using Enums = CyraNia.Helpers.Enums;
using CyraNia.Models;
using CyraNia.Services;
using MvvmHelpers;
using MvvmHelpers.Commands;
using Newtonsoft.Json;
using System;

namespace CyraNia.ViewModels.Account
{
    public class AppointmentViewModel : AccountBaseViewModel
    {
        public Command<int> ConfirmNextAppointmentCommand { get; }

        AppointmentModel _nextConfirmAppointment;

        string _nextAppointment;

        ObservableRangeCollection<AppointmentReportModel> _appointments;

        public AppointmentViewModel()
        {
            TrackEvent("Profile", "AppointmentHistory", "Randevu geçmişim sayfasını açtı");

            ConfirmNextAppointmentCommand = new Command<int>(ConfirmNextAppointment);

            InitDataFromServer();
        }

        /// <summary>
        /// The command parameter is sent as the Id of the appointment to confirm.
        /// </summary>
        async void ConfirmNextAppointment(int parameter)
        {
            IsBusy = true;

            try
            {
                var param = new
                {
                    Id = parameter
                };

                var response = await App.ServiceManager.MakeRequest(Enums.HttpRequestType.POST, "api/AppointmentConfirm", param, true);
                // A false Result shows nothing and keeps the page open; only a thrown exception
                // reaches the error message below.
                if (response.Result)
                {
                    await DisplayMessage("Randevunuz başarıyla onaylanmıştır");

                    // Refreshes App.User and its stored row before leaving, so the confirmed
                    // appointment is reflected in the shared user data.
                    await UpdateUserInfo();

                    await Xamarin.Forms.Application.Current.MainPage.Navigation.PopAsync();
                }
            }
            catch (Exception ex)
            {
                await DisplayMessage("Randevunuz onaylanırken bir hata oluştu! Lütfen daha sonra tekrar deneyiniz!");
            }

            IsBusy = false;
        }

        async void InitDataFromServer()
        {
            IsBusy = true;

            var patient = await UpdateUserInfo();

            // A null NextAppointmentDate fails the MinValue comparison, so the text is built only
            // when a date and a start time both exist. The result reads day.month.year,
            // hour:minute, clinic.
            if (patient != null && patient.NextAppointmentDate > DateTime.MinValue && patient.NextAppointmentStartTime != null)
            {
                _nextAppointment = $"{patient.NextAppointmentDate.Value.ToString("dd.MM.yyyy")}, {patient.NextAppointmentStartTime.Value.ToString(@"hh\:mm")}, {patient.NextAppointmentClinic}";
            }

            var param = new
            {
                PatientID = App.User.PatientID,
            };

            var response = await App.ServiceManager.MakeRequest(Enums.HttpRequestType.POST, "api/GetAppointmentConfirm", param, true);
            if (response.Result)
            {
                // The same date as the next appointment keeps only the confirmable one and clears
                // the text. A later date drops the confirmable one and keeps the text. An earlier
                // date, or no patient, keeps both.
                _nextConfirmAppointment = Newtonsoft.Json.JsonConvert.DeserializeObject<AppointmentModel>(response.Data.ToString());
                if (patient != null && _nextConfirmAppointment.AppointmentDate == patient.NextAppointmentDate)
                {
                    _nextAppointment = null;
                }
                else
                if (patient != null && _nextConfirmAppointment.AppointmentDate >= patient.NextAppointmentDate)
                {
                    _nextConfirmAppointment = null;
                }
            }
            else
            {
                _nextConfirmAppointment = null;
            }

            // Reuses the same PatientID body for the report request.
            response = await App.ServiceManager.MakeRequest(Enums.HttpRequestType.POST, "api/GetAppointmentReport", param, true);
            if (response.Result)
            {
                _appointments = Newtonsoft.Json.JsonConvert.DeserializeObject<MvvmHelpers.ObservableRangeCollection<AppointmentReportModel>>(response.Data.ToString());
            }
            else
            {
                // On failure, an empty list keeps the Appointments binding non-null.
                _appointments = new MvvmHelpers.ObservableRangeCollection<AppointmentReportModel>();
            }


            // Raised only once, after all three requests finish, so the view updates with the
            // final choice rather than an intermediate one.
            OnPropertyChanged(nameof(NextAppointment));
            OnPropertyChanged(nameof(HasNextAppointment));
            OnPropertyChanged(nameof(NextConfirmAppointment));
            OnPropertyChanged(nameof(HasNextConfirmAppointment));
            OnPropertyChanged(nameof(HasNoRecord));
            OnPropertyChanged(nameof(Appointments));

            IsBusy = false;
        }

        public AppointmentModel NextConfirmAppointment => _nextConfirmAppointment;
        public bool HasNextConfirmAppointment => _nextConfirmAppointment != null;

        public string NextAppointment => _nextAppointment;
        public bool HasNextAppointment => !string.IsNullOrEmpty(_nextAppointment);

        /// <summary>
        /// True only when neither the upcoming text nor a confirmable appointment remains; the
        /// report list plays no part in it.
        /// </summary>
        public bool HasNoRecord => string.IsNullOrEmpty(_nextAppointment) && _nextConfirmAppointment == null;

        public ObservableRangeCollection<AppointmentReportModel> Appointments { get => _appointments; }
    }
}
