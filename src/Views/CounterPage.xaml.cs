/*
 * Code-behind for a Xamarin.Forms page whose constructor just loads its XAML layout.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CyraNia.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CounterPage : ContentPage
    {
        public CounterPage()
        {
            // Creates the XAML-defined controls; named elements are null before this call.
            InitializeComponent();
        }
    }
}
