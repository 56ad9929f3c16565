namespace CyraNia.Views.Account {
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;
    
    
    [global::Xamarin.Forms.Xaml.XamlCompilationAttribute(global::Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
    public partial class HygienePage : ContentPage {
        
        public HygienePage() {
            // Builds the XAML controls and their HygieneViewModel binding context.
            InitializeComponent();
        }
    }
}
