/*
 * Code-behind for a compiled XAML page whose only logic loads its markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CyraNia.Views.Account
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HygienePage : ContentPage
    {
        public HygienePage()
        {
            // Builds the XAML-declared controls; they are unavailable before this call.
            InitializeComponent();
        }
    }
}
