/*
 * Runs the chat screen between the patient and the clinic side. At construction it loads the
 * conversation and turns each stored message into a Syncfusion text, image or hyperlink message in
 * Messages. Typed messages are posted to the server, and a message is marked as a link when its
 * text contains a URL. Photos picked from the gallery are sent as base64 and appended only if the
 * server accepts them. convDetail, set by the load, must be present before either sending path
 * does anything. openedImageSource connects the image popup to its download button.
 */
using CyraNia.Helpers;
using CyraNia.Helpers.Enums;
using CyraNia.Models;
using MvvmHelpers;
using MvvmHelpers.Commands;
using Newtonsoft.Json;
using Plugin.Media;
using Plugin.Media.Abstractions;
using Syncfusion.XForms.Chat;
using Syncfusion.XForms.PopupLayout;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Xamarin.Essentials;
using Xamarin.Forms;
using APIMessageType = CyraNia.Helpers.Enums.MessageType;
using MessageType = Syncfusion.XForms.Chat.MessageType;
using Command = MvvmHelpers.Commands.Command;

namespace CyraNia.ViewModels.Account
{
    public class ConversationViewModel : AccountBaseViewModel
    {
        /// <summary>
        /// Set only by a successful load. While it is null, both sending paths stop, because there
        /// is no conversation id to send into.
        /// </summary>
        private ConversationDetailModel convDetail;
        private SfPopupLayout imagePopup;
        private SfPopupLayout attachmentPopup;
        private Image imageView;
        /// <summary>
        /// The chat control uses each message's author to tell the patient's messages from the
        /// agent's. These two instances are assigned per message.
        /// </summary>
        private Author currentUser;
        private Author agentUser;

        public Command SendMessageCommand { get; }
        public Command AttachmentButtonCommand { get; }
        public Command ImageTappedCommand { get; }

        /// <summary>
        /// Holds a mix of text, image and hyperlink chat messages, so its elements are typed as
        /// object.
        /// </summary>
        private ObservableRangeCollection<object> _messages;

        public ConversationViewModel()
        {
            TrackEvent("Profile", "Conversation", "Görüşme sayfası açıldı");
            SendMessageCommand = new Command(SendMessage);
            ImageTappedCommand = new Command(ImageTapped);
            AttachmentButtonCommand = new Command(AttachmentButtonTapped);
            imageView = new Image();
            currentUser = new Author { Name = App.User.FirstName + " " + App.User.LastName, Avatar = "ic_user_circle_colored.png" };
            agentUser = new Author { Name = "Dr. Ayla Demir", Avatar = "ic_user_circle.png" };
            _messages = new ObservableRangeCollection<object>();
            // Started without awaiting. Messages arrive after construction and are announced
            // through OnPropertyChanged.
            GetMessages();
        }

        #region Properties

        public Author CurrentUser => currentUser;

        public ObservableRangeCollection<object> Messages
        {
            get { return _messages; }
            set { SetProperty(ref _messages, value); }
        }

        #endregion
        #region Methods

        /// <summary>
        /// Adds messages one by one to the existing collection. Any exception from the request or
        /// from deserializing is written to the console, and the list keeps whatever was already
        /// added.
        /// </summary>
        private async void GetMessages()
        {
            IsBusy = true;
            try
            {
                var parameter = new { PatientID = App.User.PatientID };
                ResponseModel response = await App.ServiceManager.MakeRequest(HttpRequestType.POST, "api/GetMessage", parameter, true);
                if (response.Result)
                {
                    convDetail = JsonConvert.DeserializeObject<ConversationDetailModel>(response.Data.ToString());
                    // Sorting uses the raw timestamp string. For the fixed-width
                    // yyyy-MM-ddTHH:mm:ss form parsed below, string order is the same as time
                    // order.
                    foreach (ConversationMessageModel msg in convDetail.Messages.OrderBy(o => o.SendedDatetime).ToList())
                    {
                        Author author = (bool)msg.IsFromAgent ? agentUser : currentUser;

                        // A timestamp containing a dot, such as one with fractional seconds, is
                        // cut to its first 19 characters. That is the exact length of
                        // yyyy-MM-ddTHH:mm:ss (4+1+2+1+2+1+2+1+2+1+2), so ParseExact can accept
                        // it.
                        string msgConvDateTime = msg.SendedDatetime.Contains(".") ? msg.SendedDatetime.Substring(0, 19) : msg.SendedDatetime;
                        try
                        {
                            // Messages whose type id is not TEXT, IMAGE or LINK match no case and
                            // are not shown.
                            switch (msg.MessageTypeId)
                            {
                                case ((int)APIMessageType.TEXT):
                                    {
                                        _messages.Add(new TextMessage { Author = author, Text = msg.Message, DateTime = DateTime.ParseExact(msgConvDateTime, "yyyy'-'MM'-'dd'T'HH':'mm':'ss", System.Globalization.CultureInfo.InvariantCulture) });
                                        break;
                                    }
                                case ((int)APIMessageType.IMAGE):
                                    {
                                        // For images, AttachmentUrl becomes the image source.
                                        // AspectFit keeps the whole picture visible.
                                        _messages.Add(new ImageMessage { Author = author, Aspect = Xamarin.Forms.Aspect.AspectFit, Source = msg.AttachmentUrl, DateTime = DateTime.ParseExact(msgConvDateTime, "yyyy'-'MM'-'dd'T'HH':'mm':'ss", System.Globalization.CultureInfo.InvariantCulture) });
                                        break;
                                    }
                                case ((int)APIMessageType.LINK):
                                    {
                                        _messages.Add(new HyperlinkMessage { Author = author, Text = msg.Message, Url = msg.AttachmentUrl, DateTime = DateTime.ParseExact(msgConvDateTime, "yyyy'-'MM'-'dd'T'HH':'mm':'ss", System.Globalization.CultureInfo.InvariantCulture) });
                                        break;
                                    }
                            }
                        }
                        catch
                        {
                            // A message whose timestamp does not parse is skipped, and the rest of
                            // the conversation still loads.
                            continue;
                        }
                    }
                    OnPropertyChanged(nameof(Messages));
                }
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
            }
            IsBusy = false;
        }

        /// <summary>
        /// The chat control has already added the typed message; on a failed send, or with no
        /// conversation loaded to send it into, it is removed again so the screen matches the
        /// server.
        /// </summary>
        private async void SendMessage(object parameter)
        {
            var eventArgs = parameter as SendMessageEventArgs;
            if (convDetail?.ConversationDetail == null)
            {
                _messages.Remove(eventArgs.Message);
                eventArgs.Handled = true;
                return;
            }

            // A match anywhere in the text, such as an http or https address in the middle of a
            // sentence, makes the message a LINK. The matched address becomes its attachment URL,
            // and the full text is still sent as Message.
            Regex r = new Regex(@"(ht|f)tp(s?)\:\/\/[0-9a-zA-Z]([-.\w]*[0-9a-zA-Z])*(:(0-9)*)*(\/?)([a-zA-Z0-9\-\.\?\,\'\/\\\+&%\$#_=]*)?");
            Match m = r.Match(eventArgs.Message.Text);

            int messageType = (int)APIMessageType.TEXT;
            string attachmentUrl = string.Empty;
            if (m.Success)
            {
                messageType = (int)APIMessageType.LINK;
                attachmentUrl = m.Value;
            }

            var message = new ConversationMessageModel()
            {
                ConversationId = convDetail.ConversationDetail.ConversationId,
                HasAttacment = false,
                DeletedFrom = false,
                DeletedTo = false,
                AttachmentUrl = attachmentUrl,
                IsDeleted = false,
                IsFromAgent = false,
                Message = eventArgs.Message.Text,
                MessageFromId = App.User.PatientID,
                MessageStatusId = 1,
                MessageToId = 0,
                MessageTypeId = messageType,
                SendedDatetime = DateTime.Now.ToString("dd-MM-yyyy HH:mm:ss"),
                CreatedDatetime = DateTime.Now.ToString("dd-MM-yyyy HH:mm:ss")
            };
            var response = await App.ServiceManager.MakeRequest(HttpRequestType.POST, "api/SendMessage", message, true);
            if (!response.Result)
            {
                _messages.Remove(eventArgs.Message);
            }
            // Set only after the send completes, on both the success and the failure paths.
            eventArgs.Handled = true;
        }

        /// <summary>
        /// Builds a new popup on every tap but reuses the single imageView to show the tapped
        /// image. The popup's one accept button triggers the download.
        /// </summary>
        private void ImageTapped(object parameter)
        {
            imagePopup = new SfPopupLayout();
            imagePopup.PopupView.ShowCloseButton = true;
            imagePopup.PopupView.HeaderTitle = "Resim";
            imagePopup.PopupView.AnimationMode = Syncfusion.XForms.PopupLayout.AnimationMode.Zoom;
            imagePopup.PopupView.PopupStyle.BorderThickness = 0;
            imagePopup.PopupView.AppearanceMode = Syncfusion.XForms.PopupLayout.AppearanceMode.OneButton;
            imagePopup.PopupView.AcceptButtonText = "İndir";
            imagePopup.PopupView.AcceptCommand = new Command(PopupLayoutDownloadCommand);

            // Closing the popup clears openedImageSource, so the download button cannot act on a
            // previously viewed image.
            imagePopup.Closed += PopupLayout_Closed;

            var dataTemplate = new DataTemplate(() =>
            {
                imageView.BackgroundColor = Color.Black;
                imageView.Source = (parameter as ImageTappedEventArgs).Message.Source;
                return imageView;
            });

            try
            {
                imagePopup.PopupView.ContentTemplate = dataTemplate;
                imagePopup.Show(false);
                // The URL is recorded only after the popup is shown. A source that is not a
                // UriImageSource, such as one built from a local file path, throws here. The catch
                // then clears the URL, so the download does nothing.
                openedImageSource = ((parameter as ImageTappedEventArgs).Message.Source as UriImageSource).Uri.AbsoluteUri;
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
                openedImageSource = string.Empty;
            }
        }

        /// <summary>
        /// The steps run in a fixed order: the permission check, then media plugin initialization,
        /// then the pick-support check, and only then the picker. Each failure ends the method,
        /// showing at most one dialog.
        /// </summary>
        private async void AttachmentButtonTapped(object sender)
        {
            // With no conversation loaded there is nothing to send a photo into.
            if (convDetail?.ConversationDetail == null)
            {
                return;
            }

            if (!await PermissionHelper.GetPermission<Permissions.Photos>())
            {
                await DisplayMessage("Uygulama üzerinden doktorunuza resim gönderebilmeniz için Galeriye erişim ihtiyacı vardır");
                return;
            }

            await CrossMedia.Current.Initialize();

            if (!CrossMedia.Current.IsPickPhotoSupported)
            {
                await DisplayMessage("No camera available.");
                return;
            }

            using MediaFile file = await CrossMedia.Current.PickPhotoAsync(new PickMediaOptions
            {
                PhotoSize = PhotoSize.MaxWidthHeight,
                MaxWidthHeight = 1080,
            });

            // Image not picked, do nothing
            if (file == null)
            {
                return;
            }

            using Stream stream = file.GetStream();
            // The whole photo is read into memory and base64-encoded. The picker option above caps
            // its width and height at 1080 pixels, which limits the size.
            byte[] bytes = new byte[stream.Length];
            await stream.ReadAsync(bytes, 0, (int)stream.Length);
            string base64 = Convert.ToBase64String(bytes);

            // The image travels as base64 in AttachmentData with an empty AttachmentUrl.
            // AttachmentType is the file extension including its dot, for example ".jpg".
            var message = new ConversationMessageModel()
            {
                ConversationId = convDetail.ConversationDetail.ConversationId,
                HasAttacment = true,
                DeletedFrom = false,
                DeletedTo = false,
                AttachmentUrl = string.Empty,
                IsDeleted = false,
                IsFromAgent = false,
                Message = string.Empty,
                MessageFromId = App.User.PatientID,
                MessageStatusId = 1,
                MessageToId = 0,
                MessageTypeId = (int)APIMessageType.IMAGE,
                SendedDatetime = DateTime.Now.ToString("dd-MM-yyyy HH:mm:ss"),
                CreatedDatetime = DateTime.Now.ToString("dd-MM-yyyy HH:mm:ss"),
                AttachmentData = base64,
                AttachmentType = Path.GetExtension(file.Path)
            };

            ResponseModel response = await App.ServiceManager.MakeRequest(HttpRequestType.POST, "api/SendMessage", message, true);
            if (response.Result)
            {
                // The chat shows the local file path, not a server URL, and only after the server
                // accepts the message. A failed send adds nothing to the chat.
                _messages.Add(new ImageMessage { Author = currentUser, Aspect = Xamarin.Forms.Aspect.Fill, Source = file.Path });
            }
        }

        private void PopupLayout_Closed(object sender, System.EventArgs e)
        {
            openedImageSource = string.Empty;
        }

        /// <summary>
        /// URL of the image in the open popup. Empty means no image is open, and the download is
        /// skipped.
        /// </summary>
        string openedImageSource = String.Empty;
        /// <summary>
        /// Looks up the platform IDownloadService through DependencyService on every press.
        /// </summary>
        private void PopupLayoutDownloadCommand()
        {
            if (!String.IsNullOrEmpty(openedImageSource))
            {
                DependencyService.Get<IDownloadService>().DownloadImage(openedImageSource);
            }
        }

        #endregion
    }
}
