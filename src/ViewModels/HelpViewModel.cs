/*
 * Supplies the help screen's question-and-answer list. The constructor fills it with four built-in
 * entries whose answers are mostly HTML fragments. InitDataFromServer can replace that list with
 * FAQ entries fetched from the server and notify the view. The list is exposed only through the
 * read-only FaqData property.
 */
using CyraNia.Models;
using MvvmHelpers;

namespace CyraNia.ViewModels
{
    public class HelpViewModel : AppBaseViewModel
    {
        /// <summary>
        /// Held in a field behind a get-only property, so replacing the collection reaches the view
        /// only through an explicit OnPropertyChanged.
        /// </summary>
        ObservableRangeCollection<FaqModel> _faqData;

        public HelpViewModel()
        {
            // Built-in entries give the screen content without a network call. The first three
            // answers carry HTML markup (p, i, br, ul, li), while the last is plain text.
            _faqData = new ObservableRangeCollection<FaqModel>()
            {
                new FaqModel
                {
                    Question = "Deniz Aras Lingual Ortodonti Klinikleri mobil aplikasyonu nedir?",
                    Answer = "<p>Mobil aplikasyonumuz, Deniz Aras kliniklerinde tedavi gören hastalarımıza özel, tedavi süreçlerini ve randevularını takip etmek üzere hazırlanmış IOS ve Android cihazlara uyumlu özel bir uygulamadır. Kullanıcılar, aplikasyon üzerinden tedavi süreci hakkında ayrıntılı bilgilere ulaşabildiği gibi, randevularını takip edip onaylayabilir, tedavi fotoğraflarını inceleyebilir ve hatta ödemelerini kontrol edebilirler.</p> " +
                            "\r\n                            <p>Hastalarımızla tüm iletişimlerimiz buradan yapılacağı için, uygulamamızı düzenli ziyaret etmenizi; randevular, çalışma saatler vb. konularda yapacağımız duyurulara ulaşabilmek için telefonunuzun ayarlar bölümünden “<i>anlık bildirimlere izin ver</i>” seçeneğini işaretlediğinizden emin olun.</p>"
                },
                new FaqModel
                {
                    Question = "Aplikasyona nasıl üye olabilirim?",
                    Answer = "<p>Mobil aplikasyonumuz, Deniz Aras kliniklerinde tedavi gören hastalarımızın kullanımına özel olarak hazırlanmıştır. Bu nedenle, kliniğimizde tedavisi başlayan hastalarımız için tarafımızca hesap açılacak ve ilgili üyelik bilgileri hastamızla paylaşılacaktır.</p>" +
                            "\r\n                            <p>Kliniğimiz hakkında ayrıntılı bilgi almak için https://clinic.example adresini ziyaret edebilirsiniz.</p>",
                },
                new FaqModel
                {
                    Question = "Aplikasyon üzerinden hangi işlemleri gerçekleştirebilirim?",
                    Answer = "<p>Aplikasyonumuz üzerinden; <br/><br/><ul>" +
                            "\r\n                            <li>Tedavi başlangıcında ve tedavi süresince gelişmeleri görebilmeniz için tedavi fotoğraflarınıza,</li>" +
                            "\r\n                            <li>Tedavinizle ilgili olarak sizinle de paylaştığımız tedavi notlarınıza,</li>" +
                            "\r\n                            <li>Geçmiş randevu kayıtlarınıza, oluşturulmuş yeni randevularınıza,</li>" +
                            "\r\n                            <li>Tedavinizin başarısında önemli bir rol oynayan hijyen ortalama puanınıza,</li>" +
                            "\r\n                            <li>Kliniğimiz tarafından randevuları hatırlatma ve anlık gelişmeler hakkında bildirimlere, size özel anımsatıcılara,</li>" +
                            "\r\n                            <li>Geçmiş ödemeleriniz, bakiye ve ödeme mutabakat bilgilerinize,</li>" +
                            "\r\n                            <li>Tedavi süresince herhangi bir braket kopması durumunda “kopuk braket bildir” menüsüne,</li>" +
                            "\r\n                            <li>Hekimimize yöneltmek istediğiniz bir soru olması durumunda anlık mesajlaşma menüsüne ulaşabilirsiniz.</li></ul></p>",
                },
                new FaqModel
                {
                    Question = "Sayaç nedir, ne işe yarar?",
                    Answer = "Ağız hijyeninizi tam olarak tamamlayabilmeniz için gerekli olan diş fırçalama süresine ulaşmanızı sağlayan bir fonksiyondur. Hekiminizin size önerdiği süreyi seçip “başlat” butonuna basarak ağız temizliğinize başlayabilirsiniz.",
                }
            };
        }

        /// <summary>
        /// Fetches FAQ entries with a GET and no request body. The parsed collection replaces
        /// whatever list the field held.
        /// </summary>
        async void InitDataFromServer()
        {
            IsBusy = true;

            var response = await App.ServiceManager.MakeRequest(Helpers.Enums.HttpRequestType.GET, "api/GetFaq");
            if (response.Result)
            {
                _faqData = Newtonsoft.Json.JsonConvert.DeserializeObject<ObservableRangeCollection<FaqModel>>(response.Data.ToString());
                // Needed because FaqData has no setter; without it the view would keep showing the
                // old collection.
                OnPropertyChanged(nameof(FaqData));
            }
            else
            {
                // On failure, the field gets an empty list without any notification, so a view
                // already bound keeps the collection it had.
                _faqData = new ObservableRangeCollection<FaqModel>();
            }

            IsBusy = false;
        }

        /// <summary>
        /// Returns whichever collection instance the field currently holds; updates swap the
        /// instance rather than editing its contents.
        /// </summary>
        public ObservableRangeCollection<FaqModel> FaqData { 
            get => _faqData; 
        }
    }
}
