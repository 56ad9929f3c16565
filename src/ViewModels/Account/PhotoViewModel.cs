/*
 * Loads the signed-in patient's photos from the server when the view model is built, and opens a
 * viewer page when a photo is tapped. The load starts from the constructor without being awaited,
 * so PatientPhotos stays null until the request completes.
 */
using CyraNia.Helpers.Enums;
using CyraNia.Models;
using CyraNia.Views.Account;
using MvvmHelpers;
using MvvmHelpers.Commands;
using Newtonsoft.Json;
using System;

namespace CyraNia.ViewModels.Account
{
    public class PhotoViewModel : AccountBaseViewModel
    {
        public Command<string> ImageTappedCommand { get; }

        ObservableRangeCollection<PatientPhotoModel> _patientPhotos;

        public PhotoViewModel()
        {
            TrackEvent("Profile", "Photo", "Fotoğraflar sayfası açıldı");
            ImageTappedCommand = new Command<string>(ImageTapped);
            InitDataFromServer();
        }

        private async void InitDataFromServer()
        {
            IsBusy = true;

            var datas = new
            {
                patientId = App.User.PatientID
            };

            var result = await App.ServiceManager.MakeRequest(HttpRequestType.POST, "api/GetPatientPhoto", datas, true);

            if (result.Result)
            {
                // The response data is turned into a string with ToString and then parsed as JSON
                // into the photo collection.
                _patientPhotos = JsonConvert.DeserializeObject<ObservableRangeCollection<PatientPhotoModel>>(result.Data.ToString());
                OnPropertyChanged(nameof(PatientPhotos));
            }
            else
            {
                // On failure the collection becomes empty, but no change notification is raised
                // here.
                _patientPhotos = new ObservableRangeCollection<PatientPhotoModel>();
            }

            IsBusy = false;
        }

        public ObservableRangeCollection<PatientPhotoModel> PatientPhotos { get => _patientPhotos; }

        private async void ImageTapped(string parameter)
        {
            // A null or empty parameter is ignored, so no viewer page opens without an image
            // value.
            if (!string.IsNullOrEmpty(parameter))
            {
                var page = new ImageViewerPage(parameter);
                await App.Current.MainPage.Navigation.PushAsync(page);
            }
        }
    }
}
