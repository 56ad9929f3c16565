/*
 * Code-behind for a Xamarin.Forms page whose layout is compiled from XAML.
 */
using CyraNia.ViewModels.Account;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CyraNia.Views.Account
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class NotePage : ContentPage
	{
		public NotePage()
		{
			// Builds the controls declared in XAML; its named elements are unset before this runs.
			InitializeComponent ();
		}
	}
}
