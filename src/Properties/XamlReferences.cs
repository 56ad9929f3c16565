namespace CyraNia
{
    /// <summary>
    /// XamlC looks up xmlns URIs only in the assemblies that this one references in IL. The toolkit
    /// (xmlns http://xamarin.com/schemas/2020/toolkit) is used from XAML alone, so this keeps it
    /// referenced.
    /// </summary>
    static class XamlReferences
    {
        static readonly System.Type Expander = typeof(Xamarin.CommunityToolkit.UI.Views.Expander);
    }
}
