/*
 * Shows one image on a page, loaded from the path given to the constructor.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CyraNia.Views.Account
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ImageViewerPage : ContentPage
    {
        public ImageViewerPage(string path)
        {
            // Must run first, because it builds imgPatient from the XAML.
            InitializeComponent();
            imgPatient.Source = path;
        }
    }
}
