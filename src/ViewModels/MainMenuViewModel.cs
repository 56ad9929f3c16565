/*
 * Menu screen view model that adds nothing beyond the shared base commands and properties.
 */
using CyraNia.Models;
using MvvmHelpers;

namespace CyraNia.ViewModels
{
    public class MainMenuViewModel : AppBaseViewModel
    {
        public MainMenuViewModel()
        {
        }
    }
}
