/*
 * A Xamarin.Forms content page whose constructor only builds its XAML-declared layout.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CyraNia.Views.Account
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MyTreatmentPage : ContentPage
    {
        public MyTreatmentPage()
        {
            // Loads the compiled XAML; named elements stay null until this runs.
            InitializeComponent();
        }
    }
}
