/*
 * Turns one HTTP exchange with the clinic API into a ResponseModel. MakeRequest builds a GET or
 * POST on the instance's HttpClient. It adds a JSON body and the bearer token when asked, sends
 * the request, then deserializes the body or maps the failure to a message. TrackEvent reuses
 * MakeRequest to post a LogModel.
 */
using System;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;
using CyraNia.Helpers;
using CyraNia.Helpers.Enums;
using CyraNia.Models;
using Newtonsoft.Json;

namespace CyraNia.Providers
{
    /// <summary>
    /// Calls the clinic's JSON API. Every answer is a ResponseModel; a failed call never throws but
    /// comes back with Result false and a message.
    /// </summary>
    public class ServiceManager
    {
        /// <summary>
        /// ApiBaseUrl is read once, when this instance is created, so a later change to
        /// CYRANIA_API_URL does not reach it. Relative urls such as "api/AddLog" are resolved
        /// against this base.
        /// </summary>
        readonly HttpClient client = new HttpClient { BaseAddress = new Uri(Constant.ApiBaseUrl) };

        public async Task<ResponseModel> MakeRequest(HttpRequestType type, string url, object data = null, bool authorize = false)
        {
            try
            {
                // Any type other than GET goes out as POST.
                var request = new HttpRequestMessage(type == HttpRequestType.GET ? HttpMethod.Get : HttpMethod.Post, url);
                if (data != null)
                {
                    // Serialized with Newtonsoft's default settings, so the JSON names match the
                    // C# property names exactly.
                    request.Content = new StringContent(JsonConvert.SerializeObject(data), Encoding.UTF8, "application/json");
                }
                // Only calls made with authorize set to true carry the fixed bearer token; all
                // others have no Authorization header.
                if (authorize)
                {
                    request.Headers.Authorization = new AuthenticationHeaderValue("Bearer", Constant.ApiToken);
                }

                var response = await client.SendAsync(request);
                // A non-2xx status, such as 500, becomes Result false with that number in the
                // message; the body is never read.
                if (!response.IsSuccessStatusCode)
                {
                    return new ResponseModel { Result = false, Message = $"Sunucu hatası ({(int)response.StatusCode}). Lütfen daha sonra tekrar deneyiniz." };
                }
                // A body of JSON null gives null, which is replaced by a failure reply. Data
                // arrives as a Newtonsoft token or primitive, not as a typed model.
                return JsonConvert.DeserializeObject<ResponseModel>(await response.Content.ReadAsStringAsync())
                    ?? new ResponseModel { Result = false, Message = "Sunucudan boş yanıt alındı." };
            }
            catch (JsonException)
            {
                // Malformed JSON lands here; this catch must stay above the general one.
                return new ResponseModel { Result = false, Message = "Sunucudan geçersiz yanıt alındı." };
            }
            catch (Exception)
            {
                // Network errors, timeouts and any other exception all collapse into one
                // connection message.
                return new ResponseModel { Result = false, Message = "Sunucuya bağlanılamadı. Lütfen internet bağlantınızı kontrol ediniz." };
            }
        }

        /// <summary>
        /// Posts the log without waiting for the answer.
        /// </summary>
        public void TrackEvent(LogModel log)
        {
            // The task is discarded, and MakeRequest catches every exception, so a log that fails
            // to post is lost without notice.
            MakeRequest(HttpRequestType.POST, "api/AddLog", log, true);
        }
    }
}
