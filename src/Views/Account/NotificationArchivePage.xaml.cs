/*
 * Code-behind for a page whose whole layout comes from its compiled XAML markup.
 */
using CyraNia.ViewModels.Account;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;

namespace CyraNia.Views.Account
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NotificationArchivePage : ContentPage
    {
        public NotificationArchivePage()
        {
            // Builds the XAML-declared elements; named controls stay null before this call.
            InitializeComponent();
        }
    }
}
