using System.IO;
using CyraNia.Models;
using SQLite;
using Xamarin.Essentials;

namespace CyraNia.Providers
{
    /// <summary>
    /// The app's SQLite database (one file in the app's data folder): settings and the saved login.
    /// </summary>
    public class SQLiteManager
    {
        readonly SQLiteConnection connection;

        public SQLiteManager()
        {
            connection = new SQLiteConnection(Path.Combine(FileSystem.AppDataDirectory, "CyraNia.db3"));
            connection.CreateTable<SettingsModel>();
            connection.CreateTable<UserModel>();
        }

        /// <summary>
        /// The saved settings; the first call saves and returns the default.
        /// </summary>
        public SettingsModel SettingsGet()
        {
            var settings = connection.Table<SettingsModel>().FirstOrDefault();
            if (settings == null)
            {
                settings = new SettingsModel { SendNotification = true };
                connection.Insert(settings);
            }
            return settings;
        }

        public UserModel UserGet()
        {
            return connection.Table<UserModel>().FirstOrDefault();
        }

        /// <summary>
        /// Saves the user and returns its new UserId.
        /// </summary>
        public int UserInsert(UserModel user)
        {
            connection.Insert(user);
            return user.UserId;
        }

        public void UserUpdate(UserModel user)
        {
            connection.Update(user);
        }

        public void UserDeleteAll()
        {
            connection.DeleteAll<UserModel>();
        }
    }
}
