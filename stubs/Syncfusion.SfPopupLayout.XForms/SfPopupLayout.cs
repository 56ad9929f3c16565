// Stand-in for Syncfusion's SfPopupLayout (no registry here serves it): Show opens the popup as a
// modal page with its header, its content, the accept button and, when asked, a close button.
using System;
using System.Windows.Input;
using Xamarin.Forms;

namespace Syncfusion.XForms.PopupLayout
{
    public enum AnimationMode { Zoom, Fade, SlideOnLeft, SlideOnRight, SlideOnTop, SlideOnBottom, None }

    public enum AppearanceMode { OneButton, TwoButton }

    public class PopupStyle
    {
        public double BorderThickness { get; set; }
    }

    public class PopupView
    {
        public bool ShowCloseButton { get; set; }
        public string HeaderTitle { get; set; }
        public AnimationMode AnimationMode { get; set; }
        public PopupStyle PopupStyle { get; } = new PopupStyle();
        public AppearanceMode AppearanceMode { get; set; }
        public string AcceptButtonText { get; set; } = "ACCEPT";
        public ICommand AcceptCommand { get; set; }
        public DataTemplate ContentTemplate { get; set; }
    }

    public class SfPopupLayout
    {
        Page page;

        public PopupView PopupView { get; } = new PopupView();

        public event EventHandler Closed;

        /// <summary>
        /// Show ignores isFullScreen, and AnimationMode, PopupStyle and AppearanceMode change
        /// nothing here, whereas Syncfusion's SfPopupLayout fills the screen when asked, animates
        /// the popup, draws its border and adds a decline button in TwoButton mode.
        /// </summary>
        public void Show(bool isFullScreen = false)
        {
            var layout = new StackLayout();
            if (!Syncfusion.Licensing.SyncfusionLicenseProvider.ValidateLicense())
                layout.Children.Add(new Label { Text = "Syncfusion: no valid licence; this control runs unlicensed." });
            layout.Children.Add(new Label { Text = PopupView.HeaderTitle });
            if (PopupView.ContentTemplate?.CreateContent() is View content)
                layout.Children.Add(content);
            var accept = new Button { Text = PopupView.AcceptButtonText };
            accept.Clicked += (sender, e) => { PopupView.AcceptCommand?.Execute(null); Dismiss(); };
            layout.Children.Add(accept);
            if (PopupView.ShowCloseButton)
            {
                var close = new Button { Text = "Kapat" };
                close.Clicked += (sender, e) => Dismiss();
                layout.Children.Add(close);
            }
            page = new PopupPage(this) { Content = layout };
            Application.Current.MainPage.Navigation.PushModalAsync(page);
        }

        public void Dismiss()
        {
            if (page == null)
                return;
            page = null;
            Application.Current.MainPage.Navigation.PopModalAsync();
            Closed?.Invoke(this, EventArgs.Empty);
        }

        class PopupPage : ContentPage
        {
            readonly SfPopupLayout popup;
            public PopupPage(SfPopupLayout popup) => this.popup = popup;

            protected override bool OnBackButtonPressed()
            {
                popup.Dismiss();
                return true;
            }
        }
    }
}
