/*
 * Shared base for the account screens. It builds a display name from the logged-in user and
 * refreshes that user's record from the server. UpdateUserInfo posts the current PatientID to the
 * patient-info endpoint and copies the returned fields onto the global App.User. It then saves
 * that user through App.DbManager and returns the parsed model, so a caller can bind to it
 * directly as well as reading App.User.
 */
using CyraNia.Models;
using System;
using System.Threading.Tasks;
using Xamarin.Essentials;

namespace CyraNia.ViewModels.Account
{
    public class AccountBaseViewModel : AppBaseViewModel
    {
        public AccountBaseViewModel()
        {
        }

        public string UserNameSurname
        {
            // Falls back to an empty string when nobody is logged in, so a logged-out session
            // never reads App.User here. For example, FirstName "X" and LastName "Y" give "X Y".
            get => App.UserIsLogged ? $"{App.User.FirstName} {App.User.LastName}" : string.Empty;
        }

        public async Task<PatientInfoModel> UpdateUserInfo()
        {
            // Callers are expected to run this only with a user in App.User, since that user's
            // PatientID is the only key in the request body.
            var param = new
            {
                PatientID = App.User.PatientID,
            };

            var response = await App.ServiceManager.MakeRequest(Helpers.Enums.HttpRequestType.POST, "api/GetPatientInfo",param,true);
            if (response.Result)
            {
                // response.Data is turned back into JSON text with ToString and then parsed as a
                // PatientInfoModel.
                var patientInfo = Newtonsoft.Json.JsonConvert.DeserializeObject<PatientInfoModel>(response.Data.ToString());

                // Fields are copied one by one onto the existing App.User rather than replacing
                // the object. Its other members, such as the local UserId assigned at login,
                // therefore survive the refresh.
                App.User.ProtocolNo = patientInfo.ProtocolNo;
                App.User.FirstName = patientInfo.FirstName;
                App.User.LastName = patientInfo.LastName;
                App.User.PhoneNumber = patientInfo.PhoneNumber;
                App.User.Email = patientInfo.Email;
                App.User.BirthDate = patientInfo.BirthDate;
                App.User.AppointmentDate = patientInfo.AppointmentDate;
                App.User.AppointmentTime = patientInfo.AppointmentTime;
                App.User.TotalPayment = patientInfo.TotalPayment;
                App.User.TreatmentDiscount = patientInfo.TreatmentDiscount;
                App.User.TreatmentPrice = patientInfo.TreatmentPrice;

                App.User.NextAppointmentSpecified = patientInfo.NextAppointmentSpecified;
                App.User.NextAppointmentDate = patientInfo.NextAppointmentDate;
                App.User.NextAppointmentStartTime = patientInfo.NextAppointmentStartTime;
                App.User.NextAppointmentFinishTime = patientInfo.NextAppointmentFinishTime;
                App.User.NextAppointmentClinic = patientInfo.NextAppointmentClinic;

                App.User.LastAppointmentSpecified = patientInfo.LastAppointmentSpecified;
                App.User.LastAppointmentDate = patientInfo.LastAppointmentDate;
                App.User.LastAppointmentStartTime = patientInfo.LastAppointmentStartTime;
                App.User.LastAppointmentFinishTime = patientInfo.LastAppointmentFinishTime;
                
                App.User.Cleanliness = patientInfo.Cleanliness;
                App.User.Rebond = patientInfo.Rebond;

                // Saves the refreshed user through the local database manager, so the stored row
                // matches what the server just returned.
                App.DbManager.UserUpdate(App.User);

                return patientInfo;
            }

            // A failed request leaves App.User and the stored row untouched and returns null, so
            // every caller must allow for a null result.
            return null;


        }
    }
}
