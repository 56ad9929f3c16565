/*
 * Contract for fetching an image by URL; DownloadService implements it.
 */
namespace CyraNia.Helpers
{
    public interface IDownloadService
    {
        void DownloadImage(string url);
    }
}
