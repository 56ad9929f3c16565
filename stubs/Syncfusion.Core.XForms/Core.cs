// Stand-in for Syncfusion's core package (no registry here serves it): the licence provider, the
// theme dictionary and the avatar view, with the members the app uses.
using Xamarin.Forms;

namespace Syncfusion.Licensing
{
    public static class SyncfusionLicenseProvider
    {
        static string registeredKey;

        public static void RegisterLicense(string key) => registeredKey = key;

        // No Syncfusion key exists here, so no key is valid: the controls run unlicensed and say so.
        public static bool ValidateLicense() => false;
    }
}

namespace Syncfusion.XForms.Themes
{
    public class SyncfusionThemeDictionary : ResourceDictionary { }
}

namespace Syncfusion.XForms.AvatarView
{
    public enum ContentType { Default, Initials, AvatarCharacter, Custom, GroupView }

    public class SfAvatarView : View
    {
        public static readonly BindableProperty ImageSourceProperty =
            BindableProperty.Create(nameof(ImageSource), typeof(ImageSource), typeof(SfAvatarView));

        public ImageSource ImageSource
        {
            get => (ImageSource)GetValue(ImageSourceProperty);
            set => SetValue(ImageSourceProperty, value);
        }

        public double CornerRadius { get; set; }
        public Color BorderColor { get; set; }
        public ContentType ContentType { get; set; }
    }
}
