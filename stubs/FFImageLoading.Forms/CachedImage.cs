// Stand-in for FFImageLoading's CachedImage (no registry here serves it): an Image.
namespace FFImageLoading.Forms
{
    public class CachedImage : Xamarin.Forms.Image { }
}
