using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using CyraNia.Api;
using CyraNia.Host;
using Microsoft.AspNetCore.Builder;
using Microsoft.Extensions.DependencyInjection;
using Xamarin.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace CyraNia.Tests
{
    /// <summary>
    /// Each test gets the API stand-in on a free loopback port with a fresh copy of its data, its
    /// own data folder, and the app started on the headless platform as the program starts it.
    /// </summary>
    public abstract class AppTest : IDisposable
    {
        protected readonly WebApplication Api;
        protected readonly ClinicData Data;
        protected readonly string DataDir = Path.Combine(Path.GetTempPath(), "cyrania-test-" + Guid.NewGuid().ToString("N"));
        protected Phone Phone;

        protected AppTest()
        {
            Api = ClinicApi.Create(new[] { "--urls", "http://127.0.0.1:0" });
            Api.StartAsync().Wait();
            Data = Api.Services.GetRequiredService<ClinicData>();
            Environment.SetEnvironmentVariable("CYRANIA_API_URL", Api.Urls.First() + "/");
            Environment.SetEnvironmentVariable("CYRANIA_DATA_DIR", DataDir);
            Environment.SetEnvironmentVariable("CYRANIA_GALLERY_PHOTO", null);
        }

        /// <summary>A new start of the program on the same data folder.</summary>
        protected Phone Start()
        {
            Phone?.Dispose();
            App.UserIsLogged = false;
            return Phone = new Phone().Start();
        }

        protected Page Shown => Phone.ShownPage;
        protected string Screen => Phone.Screen();

        protected void Run(params string[] commands)
        {
            foreach (var command in commands)
                Assert.True(Phone.Run(command), command);
        }

        protected void LogIn(string password = "demo1234")
        {
            Run("tap Hesabım", "type Kullanıcı Adı demo", $"type Şifre {password}", "tap Giriş Yap");
        }

        protected Page StartSignedIn()
        {
            Start();
            LogIn();
            return Shown;
        }

        /// <summary>The main thread keeps running while the task finishes.</summary>
        protected T Await<T>(Task<T> task)
        {
            for (int i = 0; i < 200 && !task.IsCompleted; i++)
                Phone.Platform.Wait(0.05);
            return task.Result;
        }

        /// <summary>Requests the app does not wait for reach the API a moment later.</summary>
        protected void WaitUntil(Func<bool> condition)
        {
            for (int i = 0; i < 100 && !condition(); i++)
                Phone.Platform.Wait(0.02);
        }

        protected void StopApi() => Task.Run(() => Api.StopAsync()).Wait();

        public void Dispose()
        {
            Phone?.Dispose();
            StopApi();
        }
    }
}
