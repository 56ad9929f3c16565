/*
 * Shows the notification archive: notifications created more than ten calendar days ago, newest
 * first. It uses the same request and model as the recent-notification view. Only the date filter
 * differs, and it is the exact opposite of that view's window.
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
    public class NotificationArchiveViewModel : AccountBaseViewModel
    {
        private ObservableRangeCollection<NotificationModel> _notifications;

        public NotificationArchiveViewModel()
        {
            TrackEvent("Profile", "Notification", "Bildirim arşivi sayfası açıldı");

            InitDataFromServer();
        }

        private async void InitDataFromServer()
        {
            IsBusy = true;
            // Created before the request, so Notifications is never null while loading. A failed
            // response leaves it empty.
            _notifications = new ObservableRangeCollection<NotificationModel>();
            
            var param = new { PatientID = App.User.PatientID };
            ResponseModel response = await App.ServiceManager.MakeRequest(HttpRequestType.POST, "api/GetNotification", param, true);
            if (response.Result)
            {
                // Only dates are compared, not times. With the cutoff ten days back, a
                // notification from eleven days ago goes to the archive, while one from exactly
                // ten days ago stays in the recent list.
                var controlDate = DateTime.Now.AddDays(-10);
                var notifications = JsonConvert.DeserializeObject<List<NotificationModel>>(response.Data.ToString());
                notifications = notifications.Where(w => w.CreatedDatetime.Date < controlDate.Date).OrderByDescending(o => o.CreatedDatetime).ToList();   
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
