/*
 * Backs the home screen. It starts loading announcement strings from the server in the constructor
 * and exposes a carousel height derived from the display.
 */
using CyraNia.Models;
using MvvmHelpers;
using Xamarin.Essentials;

namespace CyraNia.ViewModels
{
    public class HomeViewModel : AppBaseViewModel
    {
        ObservableRangeCollection<string> _announcements;
        double _carouselHeight = 120;

        public HomeViewModel()
        {
            InitDataFromServer();

            // Uses 12% of the display height in raw pixels; for example, 2400 gives 288. The 120
            // default applies only until this line runs.
            _carouselHeight = DeviceDisplay.MainDisplayInfo.Height * 0.12;
        }

        async void InitDataFromServer()
        {
            IsBusy = true;

            var response = await App.ServiceManager.MakeRequest(Helpers.Enums.HttpRequestType.GET, "api/GetAnnouncement");
            if (response.Result)
            {
                // Announcements stay null until this completes, because the field has no initial
                // value.
                _announcements = Newtonsoft.Json.JsonConvert.DeserializeObject<ObservableRangeCollection<string>>(response.Data.ToString());
                OnPropertyChanged(nameof(Announcements));
            }
            else
            {
                // On failure, swaps in an empty list without notifying the view.
                _announcements = new ObservableRangeCollection<string>();
            }

            IsBusy = false;
        }

        public ObservableRangeCollection<string> Announcements { 
            get => _announcements; 
        }
        
        public double CarouselHeight
        {
            get => _carouselHeight;
        }
    }
}
