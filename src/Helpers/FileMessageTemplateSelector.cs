using CyraNia.Views.Account;
using Syncfusion.XForms.Chat;
using Xamarin.Forms;

namespace CyraNia.Helpers
{
    /// <summary>
    /// Shows link messages with FileMessageTemplate; every other message keeps the chat's own look.
    /// </summary>
    public class FileMessageTemplateSelector : ChatMessageTemplateSelector
    {
        readonly DataTemplate fileMessageTemplate = new DataTemplate(typeof(FileMessageTemplate));

        public FileMessageTemplateSelector(SfChat sfChat) : base(sfChat)
        {
        }

        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            return item is HyperlinkMessage ? fileMessageTemplate : base.OnSelectTemplate(item, container);
        }
    }
}
