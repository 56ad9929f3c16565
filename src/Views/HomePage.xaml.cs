using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using CyraNia.ViewModels;

namespace CyraNia.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HomePage : ContentPage
    {
        HomeViewModel viewModel;
        public HomePage()
        {
            viewModel = new HomeViewModel();
            BindingContext = viewModel;
            InitializeComponent();

            // Device.StartTimer runs this callback on the UI thread.
            Device.StartTimer(TimeSpan.FromSeconds(5), () =>
            {
                int count = viewModel.Announcements?.Count ?? 0;
                // Skipping an empty or not yet loaded list avoids modulo by zero; with 3
                // announcements, position 2 wraps back to 0.
                if (count > 0)
                    carouselAnnoucement.Position = (carouselAnnoucement.Position + 1) % count;
                // True = Repeat again, False = Stop the timer: it stops once the page is popped or
                // its navigation page is no longer the app's main page.
                return Parent == Application.Current.MainPage;
            });
        }

    }
}
