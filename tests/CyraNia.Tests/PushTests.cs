/*
 * Simulates opened push notifications by title and type and checks which page each brings up:
 * first signed out, where an appointment push leaves home in place and one with no type opens the
 * notification page alone, then signed in.
 */
using CyraNia.Views;
using CyraNia.Views.Account;
using Xunit;

namespace CyraNia.Tests
{
    public class PushTests : AppTest
    {
        [Fact]
        public void OpenedNotificationShowsItsPage()
        {
            Start();
            Run("push Randevu appointment");
            Assert.IsType<HomePage>(Shown);
            Run("push Bilgi");
            Assert.IsType<NotificationPage>(Shown);
            Assert.Single(Phone.App.MainPage.Navigation.NavigationStack);

            StartSignedIn();
            Run("push Randevu appointment");
            Assert.IsType<AppointmentPage>(Shown);
            Run("push Not treatmentNote");
            Assert.IsType<NotePage>(Shown);
            Run("push Mesaj conversationpush");
            Assert.IsType<ConversationPage>(Shown);
            Run("push Bilgi other");
            Assert.IsType<NotificationPage>(Shown);
        }
    }
}
