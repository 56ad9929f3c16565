using System;

namespace CyraNia.Helpers
{
    public static class Constant
    {
        public const string Namespace = "CyraNia";
        public const string MBoxTitle = "CyraNia";
        // No Syncfusion licence key is held here.
        public const string SyncfusionLicenceKey = "";
        public const string OneSignalAppId = "";
        // Sent as the bearer token on the API calls that need authorization.
        public const string ApiToken = "cyrania-mobile-app";

        /// <summary>
        /// The clinic API's base URL: the environment variable CYRANIA_API_URL, else this machine.
        /// </summary>
        public static string ApiBaseUrl
        {
            get
            {
                var url = Environment.GetEnvironmentVariable("CYRANIA_API_URL");
                return string.IsNullOrEmpty(url) ? "http://localhost:5080/" : url;
            }
        }
    }
}
