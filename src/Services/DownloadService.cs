/*
 * Fetches an image's bytes with a new HttpClient on each call and writes them to the app data
 * folder. Every error is caught and only logged.
 */
using System;
using System.IO;
using System.Net.Http;
using CyraNia.Helpers;
using CyraNia.Services;
using Xamarin.Essentials;
using Xamarin.Forms;

[assembly: Dependency(typeof(DownloadService))]
namespace CyraNia.Services
{
    /// <summary>
    /// Downloads an image into the app's data folder under its own file name.
    /// </summary>
    public class DownloadService : IDownloadService
    {
        /// <summary>
        /// Because this is async void, callers can't await it or learn whether the save worked.
        /// </summary>
        public async void DownloadImage(string url)
        {
            try
            {
                using (var client = new HttpClient())
                {
                    var bytes = await client.GetByteArrayAsync(url);
                    // The file name comes from the URL path with the query dropped:
                    // ".../files/a.png?x=1" saves as a.png and overwrites any earlier file of that
                    // name.
                    File.WriteAllBytes(Path.Combine(FileSystem.AppDataDirectory, Path.GetFileName(new Uri(url).LocalPath)), bytes);
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
        }
    }
}
