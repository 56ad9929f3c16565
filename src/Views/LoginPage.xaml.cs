using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CyraNia.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LoginPage : ContentPage
    {
        public LoginPage()
        {
            // Builds the XAML layout, including its LoginViewModel binding context.
            InitializeComponent();
        }
    }
}
