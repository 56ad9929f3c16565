/*
 * Tests the patient's conversation screen against the test API; the constructor signs in and opens
 * Mesajlarım before each test. Sent messages are checked in the API's patient data, and downloads
 * are compared byte for byte with the test's files folder.
 */
using System;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using CyraNia.Views.Account;
using Xunit;

namespace CyraNia.Tests
{
    public class ConversationTests : AppTest
    {
        public ConversationTests()
        {
            StartSignedIn();
            Run("tap Mesajlarım");
        }

        [Fact]
        public void HistoryLoadsAndTextAndLinksAreSent()
        {
            Assert.IsType<ConversationPage>(Shown);
            var screen = Screen;
            // Each text's position in the screen text must exist and rise, so the loaded history
            // shows these four messages in this order.
            var order = new[] { "Dr. Ayla Demir 09:15: Merhaba Elif Hanım", "Elif Yılmaz 09:40: İyiyim", "Dosya mesajı.", "Dr. Ayla Demir 16:20:" }.Select(text => screen.IndexOf(text)).ToList();
            Assert.DoesNotContain(-1, order);
            Assert.Equal(order.OrderBy(i => i), order);

            Run("tap Dosyayı Görüntüle");
            Assert.Contains("OPEN https://clinic.example/files/bakim-talimatlari.pdf", Phone.Platform.Output);

            // Plain text goes out as type 1 in Message; text holding a link goes out as type 3,
            // with only the link in Attachment.
            Run("type Mesaj yazın Merhaba doktor", "tap Gönder", "type Mesaj yazın Bakın https://example.com/rapor.pdf?sayfa=2", "tap Gönder");
            var sent = Data.Patients[0].Messages.TakeLast(2).ToList();
            Assert.Equal((1, "Merhaba doktor"), (sent[0].Type, sent[0].Message));
            Assert.Equal((3, "https://example.com/rapor.pdf?sayfa=2"), (sent[1].Type, sent[1].Attachment));

            Run("back", "tap Mesajlarım");
            Assert.Contains($"Elif Yılmaz {DateTime.Now:HH}", Screen);
            Assert.Contains(": Merhaba doktor", Screen);
            // Splitting on the button label gives one more piece than there are buttons: two file
            // buttons give three pieces.
            Assert.Equal(2, Screen.Split("[Dosyayı Görüntüle]").Length - 1);
        }

        [Fact]
        public void GalleryPhotoIsSentOnlyWhenOneIsPicked()
        {
            // With CYRANIA_GALLERY_PHOTO cleared in AppTest's constructor, Ekle sends nothing;
            // once the variable names a file, that file is sent as type 2.
            var count = Data.Patients[0].Messages.Count;
            Run("tap Ekle");
            Assert.Equal(count, Data.Patients[0].Messages.Count);

            var photo = Path.Combine(AppContext.BaseDirectory, "files", "photo-side.png");
            Environment.SetEnvironmentVariable("CYRANIA_GALLERY_PHOTO", photo);
            Run("tap Ekle");
            var sent = Data.Patients[0].Messages.Last();
            Assert.Equal(2, sent.Type);
            Assert.Equal(File.ReadAllBytes(photo), Task.Run(() => new HttpClient().GetByteArrayAsync(sent.Attachment)).Result);
            // The text above the message entry ends with the photo's name, so the photo is the
            // last item in the list.
            Assert.EndsWith("<photo-side.png>", Screen.Split(Environment.NewLine + "{Mesaj yazın")[0]);
        }

        [Fact]
        public void RefusedSendIsTakenOffTheScreen()
        {
            StopApi();
            Run("type Mesaj yazın Ulaşmayacak mesaj", "tap Gönder");
            Assert.DoesNotContain("Ulaşmayacak mesaj", Screen);

            // With no history loaded there is no conversation to send into.
            Environment.SetEnvironmentVariable("CYRANIA_GALLERY_PHOTO", Path.Combine(AppContext.BaseDirectory, "files", "photo-side.png"));
            Run("back", "tap Mesajlarım", "type Mesaj yazın Yüklenmeden mesaj", "tap Gönder", "tap Ekle");
            Assert.DoesNotContain("Yüklenmeden mesaj", Screen);
            Assert.DoesNotContain("photo-side.png", Screen);
            Assert.DoesNotContain("ERROR", Phone.Platform.Output);
        }

        [Fact]
        public void TappedImageDownloadsOnlyOnRequest()
        {
            var file = Path.Combine(DataDir, "xray.png");
            Run("tap xray.png");
            // Tapping the image opens a popup with the image and an İndir button; Kapat closes it
            // without writing the file into the data folder.
            Assert.Contains($"Resim{Environment.NewLine}<xray.png>{Environment.NewLine}[İndir]", Screen);
            Run("tap Kapat");
            Assert.IsType<ConversationPage>(Shown);
            Assert.False(File.Exists(file));

            Run("tap xray.png", "tap İndir");
            Assert.IsType<ConversationPage>(Shown);
            Assert.Equal(File.ReadAllBytes(Path.Combine(AppContext.BaseDirectory, "files", "xray.png")), File.ReadAllBytes(file));
        }
    }
}
