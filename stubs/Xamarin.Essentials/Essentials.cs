// Stand-in for Xamarin.Essentials, the phone's device APIs: the members the app calls, answered by
// this machine. What would open another app (browser, map, dialer) prints one line instead.
using System;
using System.IO;
using System.Reflection;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public class DevicePlatform
    {
        readonly string name;
        public DevicePlatform(string name) => this.name = name;
        public static DevicePlatform Android { get; } = new DevicePlatform("Android");
        public override string ToString() => name;
        public override bool Equals(object obj) => obj is DevicePlatform other && other.name == name;
        public override int GetHashCode() => name.GetHashCode();
        public static bool operator ==(DevicePlatform left, DevicePlatform right) => Equals(left, right);
        public static bool operator !=(DevicePlatform left, DevicePlatform right) => !Equals(left, right);
    }

    public static class DeviceInfo
    {
        /// <summary>
        /// Unlike Xamarin.Essentials, which reports the phone's maker, model and OS, these give the
        /// machine name, the OS version string and the OS platform name; PlatformID has no Android
        /// value, so Platform never equals DevicePlatform.Android here.
        /// </summary>
        public static string Manufacturer => Environment.MachineName;
        public static string Model => Environment.OSVersion.VersionString;
        public static DevicePlatform Platform => new DevicePlatform(Environment.OSVersion.Platform.ToString());
        public static string VersionString => Environment.OSVersion.Version.ToString();
    }

    public static class AppInfo
    {
        // The phone runs one app: CyraNia. Its assembly version is the app's version.
        static Version Version => Assembly.Load("CyraNia").GetName().Version;
        public static string VersionString => Version.ToString(3);
        public static string BuildString => Version.ToString();
    }

    public struct DisplayInfo
    {
        public DisplayInfo(double height) => Height = height;
        public double Height { get; }
    }

    public static class DeviceDisplay
    {
        // A phone-sized display: 1920 pixels high.
        public static DisplayInfo MainDisplayInfo => new DisplayInfo(1920);
    }

    public static class FileSystem
    {
        // The app's data folder: CYRANIA_DATA_DIR, else appdata/ under the working folder.
        public static string AppDataDirectory
        {
            get
            {
                var dir = Environment.GetEnvironmentVariable("CYRANIA_DATA_DIR");
                dir = string.IsNullOrEmpty(dir) ? Path.Combine(Environment.CurrentDirectory, "appdata") : dir;
                // Unlike Essentials, which returns the app's private folder on the device, this
                // folder comes from the environment and is created on every read.
                Directory.CreateDirectory(dir);
                return dir;
            }
        }
    }

    public enum PermissionStatus { Unknown, Denied, Disabled, Granted, Restricted }

    public static class Permissions
    {
        public abstract class BasePermission { }
        public class StorageRead : BasePermission { }
        public class StorageWrite : BasePermission { }
        public class Photos : BasePermission { }

        // The user of this phone grants every permission.
        public static Task<PermissionStatus> CheckStatusAsync<T>() where T : BasePermission, new() => Task.FromResult(PermissionStatus.Granted);
        public static Task<PermissionStatus> RequestAsync<T>() where T : BasePermission, new() => Task.FromResult(PermissionStatus.Granted);
    }

    public static class Launcher
    {
        public static Task OpenAsync(Uri uri)
        {
            Console.WriteLine($"OPEN {uri.AbsoluteUri}");
            return Task.CompletedTask;
        }
    }

    public class Location
    {
        public Location(double latitude, double longitude) { Latitude = latitude; Longitude = longitude; }
        public double Latitude { get; }
        public double Longitude { get; }
    }

    public enum NavigationMode { None, Default, Bicycling, Driving, Transit, Walking }

    public class MapLaunchOptions
    {
        public string Name { get; set; }
        public NavigationMode NavigationMode { get; set; }
    }

    public static class Map
    {
        public static Task OpenAsync(Location location, MapLaunchOptions options)
        {
            Console.WriteLine($"MAP {location.Latitude.ToString(System.Globalization.CultureInfo.InvariantCulture)},{location.Longitude.ToString(System.Globalization.CultureInfo.InvariantCulture)} {options.Name.Replace('\n', ' ')}");
            return Task.CompletedTask;
        }
    }

    public static class PhoneDialer
    {
        public static void Open(string number) => Console.WriteLine($"DIAL {number}");
    }
}
