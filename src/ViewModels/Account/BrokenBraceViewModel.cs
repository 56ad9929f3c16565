/*
 * Collects the teeth the user marks as having a broken brace and reports them to the server.
 * AddTeeth and RemoveTeeth edit one shared list. SendBrokenBrace posts that list and adds its
 * length to the user's running total. It then fetches the patient's conversation and posts a chat
 * message naming the teeth, and shows a dialog for most outcomes.
 */
using CyraNia.Helpers;
using CyraNia.Helpers.Enums;
using CyraNia.Models;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace CyraNia.ViewModels.Account
{
    public class BrokenBraceViewModel : AccountBaseViewModel
    {
        /// <summary>
        /// Tooth identifiers in the order they were selected. Duplicates are kept, because AddTeeth
        /// appends without checking.
        /// </summary>
        private List<String> _selectedTeeths;

        public BrokenBraceViewModel()
        {
            TrackEvent("Profile", "NotifyBrokenBrace", "Kopuk braket bildir sayfası açıldı");
            _selectedTeeths = new List<String>();
        }

        #region Methods

        public void AddTeeth(string tooth)
        {
            _selectedTeeths.Add(tooth);
        }

        public void RemoveTeeth(string tooth)
        {
            // List.Remove drops only the first matching entry and does nothing when the tooth is
            // not in the list.
            _selectedTeeths.Remove(tooth);
        }

        /// <summary>
        /// Returns true as soon as the report itself is accepted, even if the later chat-message
        /// steps are skipped. An empty selection sends nothing, shows a dialog and returns false.
        /// </summary>
        public async Task<bool> SendBrokenBrace()
        {
            IsBusy = true;
            bool isSuccess = false;
            if (_selectedTeeths.Count > 0)
            {
                var param = new BrokenBraceModel { PatientID = App.User.PatientID, BrokenBraces = _selectedTeeths };
                var response = await App.ServiceManager.MakeRequest(HttpRequestType.POST, "api/BrokenBraceAdd", param, true);
                if (response.Result)
                {
                    // The local total grows by the number of teeth sent, so TotalBrokenBraceCount
                    // updates without a reload. For example, a total of 4 with 2 teeth selected
                    // becomes 6.
                    App.User.Rebond += _selectedTeeths.Count;
                    OnPropertyChanged(nameof(TotalBrokenBraceCount));
                    isSuccess = true;

                    var parameter = new { PatientID = App.User.PatientID };
                    // The conversation id from this response is what attaches the follow-up
                    // message to the patient's thread. If this request fails, no message is sent
                    // and no dialog is shown.
                    response = await App.ServiceManager.MakeRequest(HttpRequestType.POST, "api/GetConversation", parameter, true);
                    if (response.Result)
                    {
                        var conv = JsonConvert.DeserializeObject<ConversationModel>(response.Data.ToString());

                        var message = new ConversationMessageModel()
                        {
                            ConversationId = conv.ConversationId,
                            HasAttacment = false,
                            DeletedFrom = false,
                            DeletedTo = false,
                            AttachmentUrl = string.Empty,
                            IsDeleted = false,
                            IsFromAgent = false,
                            Message = $"Kopan braketlerim: {String.Join(", ", _selectedTeeths)} numaralı braketlerdir.",
                            MessageFromId = App.User.PatientID,
                            MessageStatusId = 1,
                            MessageToId = 0,
                            MessageTypeId = (int)MessageType.TEXT,
                            SendedDatetime = DateTime.Now.ToString("dd-MM-yyyy HH:mm:ss"),
                            CreatedDatetime = DateTime.Now.ToString("dd-MM-yyyy HH:mm:ss")
                        };
                        await App.ServiceManager.MakeRequest(HttpRequestType.POST, "api/SendMessage", message, true);
                        
                        // This appears only when the conversation fetch succeeded. It does not
                        // depend on the result of the send call just above.
                        await DisplayMessage("Kırık braket bildirimi başarıyla gönderildi.");
                    }
                }
                else
                {
                    await DisplayMessage(response.Message);
                }
            }
            else
            {
                await DisplayMessage("Kırık braket gönderimi için en az 1 diş seçmelisiniz.");
            }
            IsBusy = false;
            return isSuccess;
        }
        #endregion

        #region Properties

        public int TotalBrokenBraceCount => App.User.Rebond;
        #endregion
    }
}
