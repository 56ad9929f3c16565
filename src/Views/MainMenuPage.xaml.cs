/*
 * Code-behind for a Xamarin.Forms page whose layout comes from its compiled XAML.
 */
using CyraNia.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CyraNia.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MainMenuPage : ContentPage
    {
        public MainMenuPage()
        {
            // Builds the XAML-defined elements, so named controls stay null until this runs.
            InitializeComponent();
        }
    }
}
