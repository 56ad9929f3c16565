/*
 * Loads the patient's notes once at construction and exposes them for binding. A successful
 * response replaces the collection and raises a change notice. A failed one sets an empty
 * collection without raising a notice.
 */
using CyraNia.Helpers;
using CyraNia.Helpers.Enums;
using CyraNia.Models;
using MvvmHelpers;
using Newtonsoft.Json;
using System;

namespace CyraNia.ViewModels.Account
{
    public class NoteViewModel : AccountBaseViewModel
    {
		private ObservableRangeCollection<PatientNoteModel> _notes;

		public NoteViewModel()
        {
            TrackEvent("Profile", "Note", "Notlar sayfası açıldı");
            InitDataFromServer();
        }

        /// <summary>
        /// The constructor does not await this, so Notes reads null until the response arrives.
        /// </summary>
        private async void InitDataFromServer()
        {
            IsBusy = true;
            var param = new { PatientID = App.User.PatientID };
            ResponseModel response = await App.ServiceManager.MakeRequest(HttpRequestType.POST, "api/GetPatientNote", param, true);
            if (response.Result)
            {
                _notes = JsonConvert.DeserializeObject<ObservableRangeCollection<PatientNoteModel>>(response.Data.ToString());
                OnPropertyChanged(nameof(Notes));
            }
            else
            {
                _notes = new ObservableRangeCollection<PatientNoteModel>();
            }
            IsBusy = false;
        }

        #region Properties

        public ObservableRangeCollection<PatientNoteModel> Notes => _notes;

        #endregion
    }
}
