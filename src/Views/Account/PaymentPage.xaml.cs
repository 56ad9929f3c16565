/*
 * Code-behind for a page with two list views; a tap on an item in either list clears that list's
 * selection, so no row stays highlighted.
 */
using CyraNia.ViewModels.Account;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CyraNia.Views.Account
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PaymentPage : ContentPage
    {
        public PaymentPage()
        {
            InitializeComponent();

            lstReconciliation.ItemTapped += LstReconciliation_ItemTapped;
            // Both lists share one handler, which finds the tapped list by casting the sender.
            lstDelayedReconciliation.ItemTapped += LstReconciliation_ItemTapped;
        }

        private void LstReconciliation_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            ((ListView)sender).SelectedItem = null;
        }
    }
}
