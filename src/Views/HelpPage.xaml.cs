/*
 * Help page whose FAQ list clears its selection after each tap, so no row stays highlighted.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CyraNia.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HelpPage : ContentPage
    {
        public HelpPage()
        {
            InitializeComponent();
            lstFaq.ItemSelected += LstFaq_ItemSelected;

        }

        /// <summary>
        /// Clearing the selection raises this event again with null, which changes nothing and ends
        /// there.
        /// </summary>
        private void LstFaq_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            ((ListView)sender).SelectedItem = null;
        }

    }
}
