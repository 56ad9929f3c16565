/*
 * Backs the contact screen with a fixed list of two clinic locations and two commands. One command
 * opens the device's map app at the location whose Id matches a string argument. The other opens
 * the phone dialer with a given number. Both commands take strings, so the map id arrives as text
 * and is parsed before the lookup.
 */
using CyraNia.Helpers;
using CyraNia.Models;
using MvvmHelpers;
using MvvmHelpers.Commands;
using System;
using System.Linq;
using Xamarin.Essentials;

namespace CyraNia.ViewModels
{
    public class ContactViewModel: AppBaseViewModel
    {
        public Command<string> OpenMapCommand { get; }
        public Command<string> OpenDialerCommand { get; }

        ObservableRangeCollection<LocationModel> _locations;

        public ObservableRangeCollection<LocationModel> Locations
        {
            get => _locations;
            set => SetProperty(ref _locations, value);
        }

        public ContactViewModel()
        {
            OpenMapCommand = new Command<string>(OpenMap);
            OpenDialerCommand = new Command<string>(OpenDialer);

            // The list is built in code, so it is identical on every run. Ids must stay distinct
            // because OpenMap takes only the first match.
            _locations = new ObservableRangeCollection<LocationModel>()
            {
                new LocationModel
                {
                    Id = 1,
                    Name = "Deniz Aras\nLingual Ortodonti Kliniği",
                    Latitude = 41.0680332,
                    Longitude = 28.9862800,
                },
                new LocationModel
                {
                    Id = 2,
                    Name = "Örnek Klinik\nAğız ve Diş Sağlığı Polikinliği",
                    Latitude = 41.0572514,
                    Longitude = 28.9856704,
                },
            };
        }

        async void OpenMap(string mapId)
        {
            // Non-numeric ids and ids with no matching entry do nothing. For example, "2" selects
            // the second location.
            if (int.TryParse(mapId, out int _mapId))
            {
                var data = _locations.Where(w => w.Id == _mapId).FirstOrDefault();
                if (data != null) 
                {
                    Location SelectedMapLocation = new Location(data.Latitude, data.Longitude);
                    // The location's name, line break included, becomes the map label, and driving
                    // directions are requested.
                    var options = new MapLaunchOptions { Name = data.Name, NavigationMode = NavigationMode.Driving };
                    await Map.OpenAsync(SelectedMapLocation, options);
                }
            }
        }

        void OpenDialer(string phoneNumber)
        {
            try
            {
                // Dialer failures, such as a device without phone support, are written to the
                // console instead of reaching the user.
                if(!string.IsNullOrEmpty(phoneNumber))
                {
                    PhoneDialer.Open(phoneNumber);
                }
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
            }
        }
    }
}
