// Stand-in for Xamarin.CommunityToolkit's Expander (no registry here serves it; Xamarin.Forms 5 has
// none): a header that toggles IsExpanded when tapped, and under it, while expanded, the content
// made from ContentTemplate with the same BindingContext.
using Xamarin.Forms;

[assembly: XmlnsDefinition("http://xamarin.com/schemas/2020/toolkit", "Xamarin.CommunityToolkit.UI.Views")]

namespace Xamarin.CommunityToolkit.UI.Views
{
    public class Expander : StackLayout
    {
        public static readonly BindableProperty IsExpandedProperty =
            BindableProperty.Create(nameof(IsExpanded), typeof(bool), typeof(Expander), false,
                propertyChanged: (bindable, oldValue, newValue) => ((Expander)bindable).ShowContent((bool)newValue));

        View header;
        View content;

        public Expander() => Spacing = 0;

        public bool IsExpanded
        {
            get => (bool)GetValue(IsExpandedProperty);
            set => SetValue(IsExpandedProperty, value);
        }

        public View Header
        {
            get => header;
            set
            {
                if (header != null)
                    Children.Remove(header);
                header = value;
                var tap = new TapGestureRecognizer();
                tap.Tapped += (sender, e) => IsExpanded = !IsExpanded;
                header.GestureRecognizers.Add(tap);
                Children.Insert(0, header);
            }
        }

        public DataTemplate ContentTemplate { get; set; }
        /// <summary>
        /// These four values are only stored: ShowContent adds or removes the content at once,
        /// while the toolkit's Expander animates expanding and collapsing with these easings and
        /// lengths.
        /// </summary>
        public Easing ExpandAnimationEasing { get; set; }
        public uint ExpandAnimationLength { get; set; }
        public Easing CollapseAnimationEasing { get; set; }
        public uint CollapseAnimationLength { get; set; }

        void ShowContent(bool expanded)
        {
            if (content != null)
                Children.Remove(content);
            content = expanded ? ContentTemplate?.CreateContent() as View : null;
            if (content != null)
                Children.Add(content);
        }
    }
}
