/*
 * Code-behind for a compiled-XAML Xamarin.Forms page; it only loads its markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using CyraNia.ViewModels;

namespace CyraNia.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ContactPage : ContentPage
    {
        
        public ContactPage()
        {
            // Builds the controls declared in the page's XAML, so run it before touching them.
            InitializeComponent();
        }
    }
   
}
