/*
 * Shows recent notifications: those created on or after the date ten days back, newest first. It
 * uses the same request as the archive view.
 */
using CyraNia.Helpers;
using CyraNia.Helpers.Enums;
using CyraNia.Models;
using MvvmHelpers;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;

namespace CyraNia.ViewModels.Account
{
    public class NotificationViewModel : AccountBaseViewModel
    {
        private ObservableRangeCollection<NotificationModel> _notifications;

        public NotificationViewModel()
        {
            TrackEvent("Profile", "Notification", "Bildirim sayfası açıldı");

            InitDataFromServer();
        }

        private async void InitDataFromServer()
        {
            IsBusy = true;
            // A new empty collection is set before the request, so a failed response leaves an
            // empty list rather than null.
            _notifications = new ObservableRangeCollection<NotificationModel>();

            var param = new { PatientID = App.User.PatientID };
            ResponseModel response = await App.ServiceManager.MakeRequest(HttpRequestType.POST, "api/GetNotification", param, true);
            if (response.Result)
            {
                var controlDate = DateTime.Now.AddDays(-10);
                var notifications = JsonConvert.DeserializeObject<List<NotificationModel>>(response.Data.ToString());
                // Dates are compared without the time of day, so the whole tenth day back counts
                // as recent. ReplaceRange then fills the collection in one update.
                notifications = notifications.Where(w => w.CreatedDatetime.Date >= controlDate.Date).OrderByDescending(o => o.CreatedDatetime).ToList();
                _notifications.ReplaceRange(notifications);
                OnPropertyChanged(nameof(Notifications));
            }
            IsBusy = false;
        }

        #region Properties

        public ObservableRangeCollection<NotificationModel> Notifications => _notifications;

        #endregion
    }
}
