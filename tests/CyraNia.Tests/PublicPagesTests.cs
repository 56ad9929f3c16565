/*
 * Starts the app signed out for each test and checks the pages that open without login, mostly
 * through tap commands and the screen text. Where the text cannot show a state, a test reads the
 * page's views or view model directly, such as the carousel's position or the timer's value.
 * Calls, maps and links show up as the DIAL, MAP and OPEN lines printed in place of opening other
 * apps.
 */
using System.Linq;
using CyraNia.Host;
using CyraNia.Views;
using Xamarin.Forms;
using Xunit;

namespace CyraNia.Tests
{
    public class PublicPagesTests : AppTest
    {
        public PublicPagesTests() => Start();

        [Fact]
        public void HomeShowsTheAnnouncementsAndMovesOnEveryFiveSeconds()
        {
            var carousel = Phone.Elements(Shown).OfType<CarouselView>().Single();
            // The carousel holds the API's announcements in their order and starts on the first
            // one.
            Assert.Equal(Data.Announcements, carousel.ItemsSource.Cast<string>());
            Assert.Contains(Data.Announcements[1], Screen);
            Assert.Equal(0, carousel.Position);

            // After five and a half seconds the carousel must have moved at least once.
            Run("wait 5.5");

            Assert.NotEqual(0, carousel.Position);

            // Announcements that take longer than the first move leave the page as it is.
            var silentApi = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
            silentApi.Start();
            System.Environment.SetEnvironmentVariable("CYRANIA_API_URL", $"http://{silentApi.LocalEndpoint}/");
            Start();
            Phone.Platform.Wait(1);
            silentApi.Stop();
            Assert.IsType<HomePage>(Shown);
            Assert.DoesNotContain("ERROR", Phone.Platform.Output);
        }

        [Fact]
        public void MenuOpensPagesAndClosesBackHome()
        {
            Run("tap Menü");
            Assert.IsType<MainMenuPage>(Shown);
            Run("tap Kliniğimiz");
            Assert.IsType<ClinicPage>(Shown);
            Run("back");
            Assert.IsType<MainMenuPage>(Shown);
            Run("tap ic_close.png");
            Assert.IsType<HomePage>(Shown);
        }

        [Fact]
        public void MenuLinksVersionAndHome()
        {
            Run("tap Menü", "tap ic_facebook.png", "tap ic_instagram.png");
            Assert.Contains("OPEN https://www.facebook.com/exampleclinic/", Phone.Platform.Output);
            Assert.Contains("OPEN https://www.instagram.com/exampleclinic/", Phone.Platform.Output);
            Assert.Contains($"ver. {typeof(App).Assembly.GetName().Version}", Screen);

            Run("tap Ana Sayfa");
            Assert.IsType<HomePage>(Shown);
        }

        [Fact]
        public void AboutAndClinicOpenWithTheirTexts()
        {
            Run("tap Hakkımızda");
            Assert.IsType<AboutPage>(Shown);
            Assert.Contains("Lingual Ortodonti Uzmanı Dr. Deniz Aydın", Screen);
            Run("tap Menü", "tap Kliniğimiz");
            Assert.IsType<ClinicPage>(Shown);
            Assert.Contains("KLİNİĞİMİZ", Screen);
        }

        [Fact]
        public void TimerCountsDownStopsAndResets()
        {
            Run("tap Sayaç", "tap 4 DAKİKA");
            Assert.Contains("04:00", Screen);
            Run("tap 2 DAKİKA", "tap BAŞLAT", "wait 1.5");
            Assert.Matches("01:5[0-9]", Screen);
            // While the timer runs, the minute buttons are shown as disabled.
            Assert.Contains("[4 DAKİKA] (disabled)", Screen);

            Run("tap DURDUR");
            var stopped = ((CyraNia.ViewModels.CounterViewModel)Shown.BindingContext).CounterValue;
            Run("wait 1.5");
            // The value read from the view model right after DURDUR must still be on screen 1.5
            // seconds later.
            Assert.Contains(stopped, Screen);

            Run("tap SIFIRLA");
            Assert.Contains("02:00", Screen);
            // A newline right after the label means there is no disabled marker, so the minute
            // buttons are usable again.
            Assert.Contains("[4 DAKİKA]" + System.Environment.NewLine, Screen);

            // A start right after a reset runs one timer, not the old one beside it.
            Run("tap BAŞLAT", "wait 1.5", "tap SIFIRLA", "tap BAŞLAT", "wait 2.5");
            Assert.Matches("01:5[789]", Screen);
        }

        [Fact]
        public void ContactDialsAndShowsEachClinicOnTheMap()
        {
            Run("tap İletişim", "tap Santral: 0212 555 01 20", "tap GSM: 0500 555 01 40");
            var maps = Phone.Elements(Shown).OfType<Button>().Where(b => b.Text == "HARİTADA GÖSTER").ToList();
            // Both map buttons share one text, so they are clicked directly, and Settle gives the
            // map calls time to print before the output is read.
            maps.ForEach(button => button.SendClicked());
            Phone.Platform.Settle();

            var output = Phone.Platform.Output;
            Assert.Contains("DIAL 02125550120", output);
            Assert.Contains("DIAL 05005550140", output);
            Assert.Contains("MAP 41.0680332,28.98628 Deniz Aras Lingual Ortodonti Kliniği", output);
            Assert.Contains("MAP 41.0572514,28.9856704 Örnek Klinik Ağız ve Diş Sağlığı Polikinliği", output);
        }

        [Fact]
        public void HelpListsTheQuestionsAndClearsTheSelection()
        {
            Run("tap Menü", "tap Yardım");
            var list = Phone.Elements(Shown).OfType<ListView>().Single();
            Assert.Equal(4, list.ItemsSource.Cast<object>().Count());
            Assert.Contains("Sayaç nedir, ne işe yarar?", Screen);
            Assert.Contains("Aplikasyona nasıl üye olabilirim?", Screen);

            Run("tap Sayaç nedir, ne işe yarar?");
            Assert.Null(list.SelectedItem);
        }
    }
}
