/*
 * A list cell whose button opens the address bound to its CommandParameter with the platform
 * launcher, writing any failure to the console.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Essentials;

namespace CyraNia.Views.Account
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FileMessageTemplate : ViewCell
    {
        public FileMessageTemplate()
        {
            InitializeComponent();
        }

        async void OpenFile_Clicked(object sender, EventArgs e)
        {
            // A non-string parameter becomes null here.
            string commandParameter = ((Button)sender).CommandParameter as string;
            try
            {
                // A null or malformed address makes the Uri constructor throw, which the catch
                // below absorbs.
                await Launcher.OpenAsync(new Uri(commandParameter));
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
        }
    }
}
