// Stand-in for the phone's screen and finger (no phone runs on this machine): shows the current
// page as text and turns typed commands into taps, typing, the back button, waiting and opened
// push notifications. The program (Program.cs) and the tests share it.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Com.OneSignal;
using Com.OneSignal.Abstractions;
using Xamarin.Forms;

namespace CyraNia.Host
{
    public sealed class Phone : IDisposable
    {
        public HeadlessPlatform Platform { get; } = new HeadlessPlatform();
        public App App { get; private set; }

        /// <summary>Starts the app as the phone does: new App(), then the start signal.</summary>
        public Phone Start()
        {
            Platform.Post(() =>
            {
                App = new App();
                App.SendStart();
            });
            Platform.Settle();
            return this;
        }

        /// <summary>The page on top: the top modal page, else the top of MainPage's stack.</summary>
        public Page ShownPage
        {
            get
            {
                var main = Application.Current.MainPage;
                return main.Navigation.ModalStack.LastOrDefault() ?? (main as NavigationPage)?.CurrentPage ?? main;
            }
        }

        /// <summary>Runs one command line; false when the command is unknown.</summary>
        public bool Run(string line)
        {
            var words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0)
                return true;
            var rest = string.Join(' ', words.Skip(1));
            switch (words[0])
            {
                case "tap": Tap(rest); break;
                case "type": Type(words.Skip(1).ToArray()); break;
                case "back": Back(); break;
                case "wait": Platform.Wait(double.Parse(rest, System.Globalization.CultureInfo.InvariantCulture)); break;
                case "push": Push(words.Length > 1 ? words[1] : "", words.Length > 2 ? words.Last() : null); break;
                default: return false;
            }
            Platform.Settle();
            return true;
        }

        public void Tap(string text)
        {
            // Elements are found by their text, not by a position on the screen, so an element
            // covered by another or scrolled out of view can still be tapped, unlike with a real
            // finger.
            var found = Elements(ShownPage).Where(e => Texts(e).Contains(text)).ToList();
            foreach (var element in found)
            {
                var tap = TapAction(element, text);
                if (tap != null)
                {
                    Platform.Post(tap);
                    return;
                }
            }
            Console.WriteLine(found.Count == 0 ? $"(no \"{text}\" on the screen)" : $"(\"{text}\" does not respond)");
        }

        /// <summary>Sets the text of the entry whose placeholder (or text) starts the words.</summary>
        void Type(string[] words)
        {
            var entries = Elements(ShownPage).OfType<Entry>().ToList();
            for (int count = words.Length; count > 0; count--)
            {
                var name = string.Join(' ', words.Take(count));
                var entry = entries.FirstOrDefault(e => e.Placeholder == name || e.Text == name);
                if (entry != null)
                {
                    // The whole text is set in one step, so TextChanged fires once and Completed
                    // never fires, unlike typing on a phone's keyboard, which changes the text key
                    // by key.
                    entry.Text = string.Join(' ', words.Skip(count));
                    return;
                }
            }
            Console.WriteLine("(no such entry on the screen)");
        }

        public void Back()
        {
            var navigation = Application.Current.MainPage.Navigation;
            var modal = navigation.ModalStack.LastOrDefault();
            if (modal != null)
            {
                if (!modal.SendBackButtonPressed())
                    navigation.PopModalAsync();
            }
            else if (!Application.Current.MainPage.SendBackButtonPressed())
            {
                // Nothing else happens here and no sleep signal reaches the app, whereas on
                // Android a back press the app does not handle leaves the app and sends it to
                // sleep.
                Console.WriteLine("(the app goes to the background)");
            }
        }

        /// <summary>The user opens a push notification with this body and, given a key, data holding it.</summary>
        public void Push(string body, string key)
        {
            var result = new OSNotificationOpenedResult();
            result.notification.payload.body = body;
            result.notification.payload.additionalData = key == null ? null : new Dictionary<string, object> { { key, "1" } };
            // The stored handler is called directly on the main thread with no push server
            // involved, and the data value is always the string 1, whatever a real notification
            // would carry.
            Platform.Post(() => OneSignal.Current.NotificationOpenedHandler(result));
        }

        public string Screen()
        {
            var lines = new List<string> { $"== {ShownPage.GetType().Name} ==" };
            foreach (var element in Elements(ShownPage))
            {
                switch (element)
                {
                    case Label label: lines.Add(Texts(label).First()); break;
                    case Button button: lines.Add($"[{Clean(button.Text)}]" + (button.IsEnabled ? "" : " (disabled)")); break;
                    case Entry entry: lines.Add($"{{{entry.Placeholder}: {(entry.IsPassword ? new string('*', entry.Text?.Length ?? 0) : entry.Text)}}}"); break;
                    case Image image: lines.Add($"<{ImageName(image.Source)}>"); break;
                }
            }
            return string.Join(Environment.NewLine, lines.Where(l => l != "" && l != "[]"));
        }

        /// <summary>The visible elements in layout order, the ControlTemplate's parts and the items of lists included.</summary>
        public static IEnumerable<Element> Elements(Element root)
        {
            if (root is VisualElement visual && !visual.IsVisible)
                yield break;
            yield return root;
            IEnumerable<Element> children = ((IElementController)root).LogicalChildren;
            if (root is ListView list)
                children = new[] { list.HeaderElement }.Concat(((ITemplatedItemsView<Cell>)list).TemplatedItems.Select(cell => (cell as ViewCell)?.View));
            else if (root is ItemsView items)
                children = ItemViews(items);
            foreach (var child in children.Where(c => c != null))
                foreach (var element in Elements(child))
                    yield return element;
        }

        static IEnumerable<Element> ItemViews(ItemsView itemsView)
        {
            foreach (var item in itemsView.ItemsSource ?? Array.Empty<object>())
            {
                var template = itemsView.ItemTemplate is DataTemplateSelector selector ? selector.SelectTemplate(item, itemsView) : itemsView.ItemTemplate;
                if (template?.CreateContent() is View view)
                {
                    // Each walk creates a new view for every item, including items a device would
                    // not draw off screen, so anything set on these views is lost by the next
                    // walk.
                    view.Parent = itemsView;
                    view.BindingContext = item;
                    yield return view;
                }
            }
        }

        /// <summary>The texts a finger can aim at: a label's text and its spans', a button's text, an entry's placeholder and text, an image's file name.</summary>
        static List<string> Texts(Element element)
        {
            switch (element)
            {
                case Label label when label.FormattedText != null:
                    var spans = label.FormattedText.Spans.Select(s => Clean(s.Text)).ToList();
                    return spans.Prepend(Clean(string.Concat(label.FormattedText.Spans.Select(s => s.Text)))).ToList();
                case Label label:
                    return new List<string> { Clean(label.TextType == TextType.Html ? Regex.Replace(label.Text ?? "", "<[^>]+>", " ") : label.Text) };
                case Button button: return new List<string> { Clean(button.Text) };
                case Entry entry: return new List<string> { entry.Placeholder, entry.Text };
                case Image image: return new List<string> { ImageName(image.Source) };
                default: return new List<string>();
            }
        }

        static string Clean(string text) => Regex.Replace(text ?? "", @"\s+", " ").Trim();

        static string ImageName(ImageSource source)
        {
            switch (source)
            {
                case FileImageSource file: return Path.GetFileName(file.File);
                case UriImageSource uri: return Path.GetFileName(uri.Uri.LocalPath);
                default: return source == null ? "" : "image";
            }
        }

        /// <summary>What a finger on the element does: a span's or the nearest tap recognizer, a button's click, a list row's tap.</summary>
        static Action TapAction(Element element, string text)
        {
            if (element is Label label && label.FormattedText != null)
            {
                var span = label.FormattedText.Spans.FirstOrDefault(s => Clean(s.Text) == text);
                var spanTap = span?.GestureRecognizers.OfType<TapGestureRecognizer>().FirstOrDefault();
                if (spanTap != null)
                    return () => spanTap.SendTapped(label);
            }
            if (element is Button button)
                return button.IsEnabled ? button.SendClicked : (Action)(() => Console.WriteLine($"([{text}] is disabled)"));
            for (var current = element; current != null; current = current.Parent)
            {
                if (current is View view && view.IsEnabled && view.GestureRecognizers.OfType<TapGestureRecognizer>().FirstOrDefault() is TapGestureRecognizer tap)
                    return () => tap.SendTapped(view);
                if (current is Cell cell && cell.Parent is ListView list)
                    return () => list.NotifyRowTapped(((ITemplatedItemsView<Cell>)list).TemplatedItems.GetGlobalIndexOfItem(cell.BindingContext), cell);
            }
            return null;
        }

        public void Dispose() => Platform.Dispose();
    }
}
