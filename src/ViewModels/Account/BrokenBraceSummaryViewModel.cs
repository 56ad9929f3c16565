/*
 * Loads the patient's broken-brace list from the server once, when the view model is built, and
 * exposes it for binding. The list starts empty; a successful response replaces it with the
 * deserialized data and raises a change notice, and a failed one leaves it empty.
 */
using CyraNia.Helpers;
using CyraNia.Helpers.Enums;
using CyraNia.Models;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace CyraNia.ViewModels.Account
{
    public class BrokenBraceSummaryViewModel : AccountBaseViewModel
    {
        private List<NameValueModel> _brokenBraces;

        public BrokenBraceSummaryViewModel()
        {
            _brokenBraces = new List<NameValueModel>();
            InitDataFromServer();
        }

        /// <summary>
        /// The constructor starts this without awaiting it, so the view can bind before the data
        /// arrives. IsBusy is true for the whole request.
        /// </summary>
        private async void InitDataFromServer()
        {
            IsBusy = true;
            var param = new { PatientID = App.User.PatientID };
            ResponseModel response =  await App.ServiceManager.MakeRequest(HttpRequestType.POST, "api/BrokenBraceGet", param, true);
            if (response.Result)
            {
                _brokenBraces = JsonConvert.DeserializeObject<List<NameValueModel>>(response.Data.ToString());
                OnPropertyChanged(nameof(BrokenBraces));
            }
            IsBusy = false;
        }
        #region Properties

        public List<NameValueModel> BrokenBraces => _brokenBraces;

        #endregion
    }
}
