/*
 * Loads the conversation page's XAML, then gives its chat control a message template selector
 * built around that same control.
 */
using CyraNia.Helpers;
using CyraNia.ViewModels.Account;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CyraNia.Views.Account
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ConversationPage : ContentPage
    {
        public ConversationPage()
        {
            InitializeComponent();
            // Must follow InitializeComponent, which assigns sfChat from the XAML.
            sfChat.MessageTemplate = new FileMessageTemplateSelector(sfChat);
        }
    }
}
