// Stand-in for Syncfusion's SfChat (no registry here serves it), built from plain Xamarin.Forms
// views: the messages in order, then an entry with a send button and, when shown, an attachment
// button. Only the members the app uses.
using System;
using System.Collections;
using System.Collections.Specialized;
using System.Windows.Input;
using Syncfusion.Licensing;
using Xamarin.Forms;

namespace Syncfusion.XForms.Chat
{
    public enum MessageShape { RoundedRectangle, Rectangle, DualTearDrop, TearDrop }

    public enum MessageType { Text, Image, Hyperlink }

    public class Author
    {
        public string Name { get; set; }
        public ImageSource Avatar { get; set; }
    }

    public class TextMessage
    {
        public Author Author { get; set; }
        public string Text { get; set; }
        public DateTime DateTime { get; set; } = DateTime.Now;
        public bool ShowAvatar { get; set; } = true;
    }

    public class ImageMessage : TextMessage
    {
        public ImageSource Source { get; set; }
        public Aspect Aspect { get; set; }
    }

    public class HyperlinkMessage : TextMessage
    {
        public string Url { get; set; }
    }

    public class SendMessageEventArgs : EventArgs
    {
        public TextMessage Message { get; set; }
        public bool Handled { get; set; }
    }

    public class ImageTappedEventArgs : EventArgs
    {
        public ImageMessage Message { get; set; }
    }

    /// <summary>
    /// No template is selected for any message, so every message falls back to the plain label form
    /// in MessageView instead of the Syncfusion message bubbles.
    /// </summary>
    public class ChatMessageTemplateSelector : DataTemplateSelector
    {
        public ChatMessageTemplateSelector(SfChat chat) => Chat = chat;

        public SfChat Chat { get; }

        // No template: the chat shows the message in its own plain form.
        protected override DataTemplate OnSelectTemplate(object item, BindableObject container) => null;
    }

    public class SfChat : ContentView
    {
        public static readonly BindableProperty MessagesProperty = BindableProperty.Create(nameof(Messages), typeof(object), typeof(SfChat),
            propertyChanged: (bindable, oldValue, newValue) => ((SfChat)bindable).OnMessagesChanged(oldValue, newValue));
        public static readonly BindableProperty CurrentUserProperty = BindableProperty.Create(nameof(CurrentUser), typeof(Author), typeof(SfChat));
        public static readonly BindableProperty SendMessageCommandProperty = BindableProperty.Create(nameof(SendMessageCommand), typeof(ICommand), typeof(SfChat));
        public static readonly BindableProperty AttachmentButtonCommandProperty = BindableProperty.Create(nameof(AttachmentButtonCommand), typeof(ICommand), typeof(SfChat));
        public static readonly BindableProperty ImageTappedCommandProperty = BindableProperty.Create(nameof(ImageTappedCommand), typeof(ICommand), typeof(SfChat));

        readonly StackLayout messageViews = new StackLayout();
        readonly Entry input = new Entry { Placeholder = "Mesaj yazın" };
        readonly Button attachmentButton = new Button { Text = "Ekle", IsVisible = false };
        DataTemplate messageTemplate;

        public SfChat()
        {
            var send = new Button { Text = "Gönder" };
            send.Clicked += (sender, e) => Send();
            attachmentButton.Clicked += (sender, e) => AttachmentButtonCommand?.Execute(null);
            var layout = new StackLayout();
            // ValidateLicense always returns false in this stub, so this notice appears on every
            // chat shown here.
            if (!SyncfusionLicenseProvider.ValidateLicense())
                layout.Children.Add(new Label { Text = "Syncfusion: no valid licence; this control runs unlicensed." });
            layout.Children.Add(messageViews);
            layout.Children.Add(new StackLayout { Orientation = StackOrientation.Horizontal, Children = { input, send, attachmentButton } });
            Content = layout;
        }

        public object Messages { get => GetValue(MessagesProperty); set => SetValue(MessagesProperty, value); }
        public Author CurrentUser { get => (Author)GetValue(CurrentUserProperty); set => SetValue(CurrentUserProperty, value); }
        public ICommand SendMessageCommand { get => (ICommand)GetValue(SendMessageCommandProperty); set => SetValue(SendMessageCommandProperty, value); }
        public ICommand AttachmentButtonCommand { get => (ICommand)GetValue(AttachmentButtonCommandProperty); set => SetValue(AttachmentButtonCommandProperty, value); }
        public ICommand ImageTappedCommand { get => (ICommand)GetValue(ImageTappedCommandProperty); set => SetValue(ImageTappedCommandProperty, value); }

        public DataTemplate MessageTemplate
        {
            get => messageTemplate;
            set { messageTemplate = value; ShowMessages(); }
        }

        public string IncomingMessageTimestampFormat { get; set; } = "HH:mm";
        public string OutgoingMessageTimestampFormat { get; set; } = "HH:mm";
        /// <summary>
        /// ShowTimeBreak and the settings after it are only stored, and nothing here reads them,
        /// whereas the Syncfusion control uses them to draw time breaks, avatars and bubble shapes.
        /// </summary>
        public bool ShowTimeBreak { get; set; }
        public bool ShowKeyboardAlways { get; set; }
        public bool ShowOutgoingMessageAvatar { get; set; }
        public MessageShape MessageShape { get; set; }
        public bool ShowAttachmentButton { get => attachmentButton.IsVisible; set => attachmentButton.IsVisible = value; }

        void OnMessagesChanged(object oldValue, object newValue)
        {
            if (oldValue is INotifyCollectionChanged oldList)
                oldList.CollectionChanged -= OnCollectionChanged;
            if (newValue is INotifyCollectionChanged newList)
                newList.CollectionChanged += OnCollectionChanged;
            ShowMessages();
        }

        void OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e) => ShowMessages();

        void ShowMessages()
        {
            messageViews.Children.Clear();
            if (Messages is IEnumerable messages)
                foreach (var message in messages)
                    messageViews.Children.Add(MessageView(message as TextMessage));
        }

        View MessageView(TextMessage message)
        {
            var template = messageTemplate is DataTemplateSelector selector ? selector.SelectTemplate(message, this) : messageTemplate;
            if (template != null)
            {
                var content = template.CreateContent();
                var view = content as View ?? ((ViewCell)content).View;
                view.BindingContext = message;
                return view;
            }
            var format = message.Author == CurrentUser ? OutgoingMessageTimestampFormat : IncomingMessageTimestampFormat;
            // Each message is drawn as one text line with the author, time and text, whereas the
            // Syncfusion control draws it as a bubble.
            var line = new Label { Text = $"{message.Author?.Name} {message.DateTime.ToString(format)}: {message.Text}" };
            if (message is ImageMessage imageMessage)
            {
                var image = new Image { Source = imageMessage.Source, Aspect = imageMessage.Aspect };
                var tap = new TapGestureRecognizer();
                tap.Tapped += (sender, e) => ImageTappedCommand?.Execute(new ImageTappedEventArgs { Message = imageMessage });
                image.GestureRecognizers.Add(tap);
                return new StackLayout { Children = { line, image } };
            }
            if (message is HyperlinkMessage link)
                return new StackLayout { Children = { line, new Label { Text = link.Url } } };
            return line;
        }

        void Send()
        {
            if (string.IsNullOrWhiteSpace(input.Text))
                return;
            var message = new TextMessage { Author = CurrentUser, Text = input.Text };
            (Messages as IList)?.Add(message);
            input.Text = string.Empty;
            SendMessageCommand?.Execute(new SendMessageEventArgs { Message = message });
        }
    }
}
