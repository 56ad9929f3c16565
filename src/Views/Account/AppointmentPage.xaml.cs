/*
 * Code-behind for a Xamarin.Forms page whose XAML layout is compiled at build time.
 */
using CyraNia.ViewModels.Account;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CyraNia.Views.Account
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class AppointmentPage : ContentPage
	{
		public AppointmentPage ()
		{
			// Builds the controls from XAML; named elements stay null until this runs.
			InitializeComponent ();	
		}
	}
}
