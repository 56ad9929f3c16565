/*
 * View model for the account menu, with no state or behavior beyond its base class.
 */
using Xamarin.Essentials;
using Xamarin.Forms;

namespace CyraNia.ViewModels.Account
{
    public class MenuViewModel : AccountBaseViewModel
    {
        public MenuViewModel()
        {
        }
    }
}
