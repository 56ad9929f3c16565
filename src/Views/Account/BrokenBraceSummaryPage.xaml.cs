/*
 * Code-behind for a XAML page that loads its compiled layout when constructed and clears each list
 * selection as soon as it is made.
 */
using CyraNia.ViewModels.Account;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CyraNia.Views.Account
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BrokenBraceSummaryPage : ContentPage
    {
        public BrokenBraceSummaryPage()
        {
            InitializeComponent();
        }


        /// <summary>
        /// Resetting SelectedItem re-raises this event with a null item, which just assigns null
        /// again and leaves rows unhighlighted.
        /// </summary>
        void LstBrokenBraces_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            ((ListView)sender).SelectedItem = null;
        }
    }
}
