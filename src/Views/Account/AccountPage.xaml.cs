using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CyraNia.Views.Account
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AccountPage : ContentPage
    {
        public AccountPage()
        {
            // Builds the XAML layout, which also creates its AccountViewModel binding context.
            InitializeComponent();
        }
    }
}
