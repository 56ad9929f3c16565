using System.Threading.Tasks;
using Xamarin.Essentials;

namespace CyraNia.Helpers
{
    public static class PermissionHelper
    {
        /// <summary>
        /// Checks the permission and asks for it when it is not granted; true when granted.
        /// </summary>
        public static async Task<bool> GetPermission<T>() where T : Permissions.BasePermission, new()
        {
            var status = await Permissions.CheckStatusAsync<T>();
            if (status != PermissionStatus.Granted)
                status = await Permissions.RequestAsync<T>();
            return status == PermissionStatus.Granted;
        }
    }
}
