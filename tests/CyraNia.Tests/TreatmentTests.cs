/*
 * Drives the app's treatment section through the AppTest harness. Each test starts the app, signed
 * out or signed in, and feeds text commands to Run. It then checks the page type in Shown, the
 * rendered Screen text, alerts written to Phone.Platform.Output, and the entries in Data that the
 * taps changed. Expected dates and months are computed from DateTime.Today, so the assertions
 * follow the run date. Some tests read the page's BindingContext view model to check figures
 * directly.
 */
using System;
using System.Linq;
using CyraNia.Host;
using CyraNia.ViewModels.Account;
using CyraNia.Views;
using CyraNia.Views.Account;
using Xamarin.Forms;
using Xunit;

namespace CyraNia.Tests
{
    public class TreatmentTests : AppTest
    {
        [Fact]
        public void TreatmentTilesOpenTheirPagesOnlyWhenSignedIn()
        {
            Start();
            Run("tap Menü", "tap Tedavim");
            // While signed out, tapping Tedavim lands on LoginPage instead of the treatment page.
            Assert.IsType<LoginPage>(Shown);

            LogIn();
            Run("tap Tedavim");
            Assert.IsType<MyTreatmentPage>(Shown);
            var tiles = new (string, Type)[]
            {
                ("Randevularım", typeof(AppointmentPage)), ("Tedavi Notlarım", typeof(NotePage)), ("Tedavi Fotoğraflarım", typeof(PhotoPage)),
                ("Kopuk Braket Bildir", typeof(BrokenBracePage)), ("Hijyen Ortolaması", typeof(HygienePage)), ("Ödeme ve Mutabakat", typeof(PaymentPage)),
                ("Bildirimler", typeof(NotificationPage)), ("Yardım", typeof(HelpPage)),
            };
            // Running back after each tile means every tap starts from MyTreatmentPage again.
            foreach (var (tile, page) in tiles)
            {
                Run($"tap {tile}");
                Assert.IsType(page, Shown);
                Run("back");
            }
        }

        [Fact]
        public void AppointmentIsConfirmedAndPastOnesOpenByKind()
        {
            StartSignedIn();
            var next = DateTime.Today.AddDays(7).ToString("dd.MM.yyyy");
            Run("tap Tedavim", "tap Randevularım");
            // The appointment seven days ahead is unconfirmed, so an ONAYLA button follows it on
            // the next line. The record from 30 days ago stays hidden until Kontrol is tapped.
            Assert.Contains($"{next}, 14:00, Örnek Klinik B{Environment.NewLine}[ONAYLA]", Screen);
            Assert.DoesNotContain(DateTime.Today.AddDays(-30).ToString("dd.MM.yyyy"), Screen);

            // Kontrol lists the past records from 30 and 60 days ago, but not the one from 120
            // days ago.
            Run("tap Kontrol");
            Assert.Contains(DateTime.Today.AddDays(-30).ToString("dd.MM.yyyy"), Screen);
            Assert.Contains(DateTime.Today.AddDays(-60).ToString("dd.MM.yyyy"), Screen);
            Assert.DoesNotContain(DateTime.Today.AddDays(-120).ToString("dd.MM.yyyy"), Screen);

            // Confirming shows an alert, returns to MyTreatmentPage and sets Confirmed on
            // appointment 15.
            Run("tap ONAYLA");
            Assert.Contains("ALERT CyraNia: Randevunuz başarıyla onaylanmıştır", Phone.Platform.Output);
            Assert.IsType<MyTreatmentPage>(Shown);
            Assert.True(Data.Patients[0].Appointments.Single(a => a.AppointmentID == 15).Confirmed);

            // On reopening, the confirmed appointment shows no ONAYLA button, and the empty-list
            // message does not appear.
            Run("tap Randevularım");
            Assert.Contains($"{next}, 14:00, Örnek Klinik B", Screen);
            Assert.DoesNotContain("ONAYLA", Screen);
            Assert.DoesNotContain("Randevu kaydı bulunamadı!", Screen);
        }

        [Fact]
        public void NotesOpenInExpanders()
        {
            StartSignedIn();
            Run("tap Tedavim", "tap Tedavi Notlarım");
            Assert.Contains("Tel değişimi yapıldı", Screen);
            Assert.DoesNotContain("Arayüz fırçası", Screen);
            // A note's body stays hidden until its title is tapped to expand it. Its icon renders
            // as the drop image.
            Run("tap Ağız hijyeni");
            Assert.Contains("Braket çevresinde plak birikimi görüldü. Arayüz fırçası kullanmaya devam ediniz.", Screen);
            Assert.Contains("<ic_drop_active.png>", Screen);
        }

        [Fact]
        public void PhotoOpensInTheViewerAndCloses()
        {
            StartSignedIn();
            Run("tap Tedavim", "tap Tedavi Fotoğraflarım");
            Assert.Contains($"<photo-start.png>{Environment.NewLine}Başlangıç{Environment.NewLine}<photo-progress.png>{Environment.NewLine}3. Ay", Screen);

            Run("tap photo-progress.png");
            var viewer = Assert.IsType<ImageViewerPage>(Shown);
            var image = Phone.Elements(viewer).OfType<FFImageLoading.Forms.CachedImage>().Single();
            // The viewer loads the photo from a URI whose path ends in /files/photo-progress.png.
            Assert.EndsWith("/files/photo-progress.png", ((UriImageSource)image.Source).Uri.AbsoluteUri);

            Run("tap ic_close.png");
            Assert.IsType<PhotoPage>(Shown);
        }

        [Fact]
        public void BrokenBracesAreSentCountedAndSummed()
        {
            StartSignedIn();
            var patient = Data.Patients[0];
            // Sending with no tooth selected only alerts, and the patient keeps the 2 existing
            // records.
            Run("tap Tedavim", "tap Kopuk Braket Bildir", "tap GÖNDER");
            Assert.Contains("ALERT CyraNia: Kırık braket gönderimi için en az 1 diş seçmelisiniz.", Phone.Platform.Output);
            Assert.Equal(2, patient.BrokenBraces.Count);

            // Tapping 37 twice deselects it, so only 11 and 24 are sent. The count goes from 2 to
            // 4, and the message lists the teeth in the order they were tapped.
            Run("tap 11", "tap 37", "tap 24", "tap 37", "tap GÖNDER");
            Assert.Contains("ALERT CyraNia: Kırık braket bildirimi başarıyla gönderildi.", Phone.Platform.Output);
            Assert.Equal(new[] { "11", "24" }, patient.BrokenBraces.Where(b => b.Date == DateTime.Today).Select(b => b.Tooth));
            Assert.Equal("Kopan braketlerim: 11, 24 numaralı braketlerdir.", patient.Messages.Last().Message);
            Assert.Contains("TOPLAM KOPUK BRAKET: 4", Screen);

            // A second send right after adds no records, so the count stays at 4.
            Run("tap GÖNDER");
            Assert.Equal(4, patient.BrokenBraces.Count);

            Run("tap KOPUK BRAKET DURUMU");
            Assert.IsType<BrokenBraceSummaryPage>(Shown);
            // The summary groups records by date, and today shows the 2 new ones.
            Assert.Contains($"{DateTime.Today:dd.MM.yyyy}{Environment.NewLine}2", Screen);
        }

        [Fact]
        public void HygieneScoreAndItsColourBand()
        {
            // Set before StartSignedIn so the page renders 7.5, which falls in the yellow band.
            Data.Patients[0].Cleanliness = 7.5;
            StartSignedIn();
            Run("tap Tedavim", "tap Hijyen Ortolaması");
            Assert.Contains("7.5", Screen);
            Assert.Equal(Color.FromHex("#ffff00"), Phone.Elements(Shown).OfType<Frame>().Single().BackgroundColor);

            // Boundary cases: below 3.0 is red, 3.0 through 5.9 is orange, 6.0 is yellow and 8.0
            // is green.
            foreach (var (score, color) in new[] { (2.9, "#f50000"), (3.0, "#ff7f00"), (5.9, "#ff7f00"), (6.0, "#ffff00"), (8.0, "#008000") })
            {
                // A new HygieneViewModel is built for each score so that it reads the updated
                // App.User.
                App.User.Cleanliness = score;
                Assert.Equal(color, new HygieneViewModel().HygieneColor);
            }
        }

        [Fact]
        public void PaymentsSplitOverdueAndUpcomingAtThisMonth()
        {
            StartSignedIn();
            Run("tap Tedavim", "tap Ödeme ve Mutabakat");
            var payment = (PaymentViewModel)Shown.BindingContext;
            // Balance is price minus paid: 28000 - 12000 = 16000.
            Assert.Equal(28000, payment.TreatmentPrice);
            Assert.Equal(12000, payment.TotalPayment);
            Assert.Equal(16000, payment.TreatmentPaymentBalance);

            var month = DateTime.Today;
            // Periods before the current month count as delayed: two months ago with 2000 and last
            // month with 3500. Their sum, 5500, is shown as GECİKEN BAKİYE. The upcoming list
            // starts at the current month and has 3 entries.
            Assert.Equal(new[] { month.AddMonths(-2).ToString("MM.yyyy"), month.AddMonths(-1).ToString("MM.yyyy") }, payment.DelayedReconciliations.Select(r => r.PaymentPeriod));
            Assert.Equal(new decimal[] { 2000, 3500 }, payment.DelayedReconciliations.Select(r => r.Balance));
            Assert.Equal(month.ToString("MM.yyyy"), payment.Reconciliations.First().PaymentPeriod);
            Assert.Equal(3, payment.Reconciliations.Count);
            Assert.Contains("GECİKEN BAKİYE: 5500", Screen);
        }

        [Fact]
        public void NotificationsSplitAtTenDays()
        {
            StartSignedIn();
            Run("tap Tedavim", "tap Bildirimler");
            // The recent list includes a notification exactly 10 days old, whose date is shown.
            // Older ones move to the archive.
            var recent = ((NotificationViewModel)Shown.BindingContext).Notifications.Select(n => n.ShortContent);
            Assert.Equal(new[] { "Randevu hatırlatma", "Tedavi notu eklendi" }, recent);
            Assert.Contains(DateTime.Today.AddDays(-10).ToString("dd.MM.yyyy"), Screen);

            Run("tap ARŞİV");
            Assert.IsType<NotificationArchivePage>(Shown);
            var archive = ((NotificationArchiveViewModel)Shown.BindingContext).Notifications.Select(n => n.ShortContent);
            Assert.Equal(new[] { "Ödeme hatırlatma", "Bayram tatili" }, archive);
            // Tapping an archived item opens its full content.
            Run("tap Ödeme hatırlatma");
            Assert.Contains("Geciken taksidiniz bulunmaktadır.", Screen);
        }
    }
}
