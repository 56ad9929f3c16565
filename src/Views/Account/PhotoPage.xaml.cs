/*
 * Code-behind for a Xamarin.Forms page with compiled XAML; it only loads that markup.
 */
using CyraNia.ViewModels.Account;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CyraNia.Views.Account
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PhotoPage : ContentPage
    {
        public PhotoPage()
        {
            // Named XAML elements stay null until this call builds them.
            InitializeComponent();
        }
    }
}
