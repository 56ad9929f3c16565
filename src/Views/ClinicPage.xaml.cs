/*
 * Code-behind for a Xamarin.Forms content page whose layout comes from compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CyraNia.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ClinicPage : ContentPage
    {
        public ClinicPage()
        {
            // Builds the controls declared in XAML, so code that uses them must run after this
            // call.
            InitializeComponent();
        }
    }
}
