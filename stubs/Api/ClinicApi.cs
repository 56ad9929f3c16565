// Stand-in for the clinic's JSON API (the real one can't be had here): the routes the app calls,
// each computed from the data (data.json) and what the app sent. Every answer is
// { Result, Data, Message }.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Routing;
using Microsoft.Extensions.DependencyInjection;

namespace CyraNia.Api
{
    public record PatientRequest(int PatientID);
    public record LoginRequest(string Username, string Password);
    public record ChangePasswordRequest(int PatientId, string OldPassword, string NewPassword);
    public record IdRequest(int Id);
    public record BrokenBraceRequest(int PatientID, List<string> BrokenBraces);
    public record MessageRequest(int ConversationId, int MessageFromId, int MessageTypeId, string Message, string AttachmentUrl, string AttachmentData, string AttachmentType);

    public static class ClinicApi
    {
        /// <summary>Builds the API on the data file (data.json beside the program by default).</summary>
        public static WebApplication Create(string[] args, string dataFile = null)
        {
            var builder = WebApplication.CreateBuilder(args);
            builder.Services.ConfigureHttpJsonOptions(options => options.SerializerOptions.PropertyNamingPolicy = null);
            builder.Services.AddSingleton(ClinicData.Load(dataFile ?? Path.Combine(AppContext.BaseDirectory, "data.json")));
            var app = builder.Build();
            var data = app.Services.GetRequiredService<ClinicData>();

            var api = app.MapGroup("api");
            api.MapGet("GetAnnouncement", () => Ok(data.Announcements));
            api.MapPost("Login", (LoginRequest request) =>
            {
                var patient = data.Patients.FirstOrDefault(p => p.Username == request.Username && p.PasswordHash == Md5(request.Password));
                return patient == null ? Fail("Kullanıcı adı veya şifre hatalı!") : Ok(PatientInfo(patient));
            });
            api.MapPost("SignUp", (JsonElement request) => Store(data.SignUps, request, "Üyelik talebiniz alınmıştır. Kliniğimiz en kısa sürede sizinle iletişime geçecektir."));

            // The rest needs the app's bearer token.
            var secured = api.MapGroup("").AddEndpointFilter(async (context, next) =>
                context.HttpContext.Request.Headers.Authorization == $"Bearer {data.AppToken}" ? await next(context) : Fail("Yetkisiz istek!"));
            secured.MapPost("SetDevice", (JsonElement request) => Store(data.Devices, request, "Cihaz kaydedildi."));
            secured.MapPost("AddLog", (JsonElement request) => Store(data.Logs, request, "Kayıt eklendi."));
            secured.MapPost("GetPatientInfo", (PatientRequest request) => WithPatient(data, request.PatientID, patient => Ok(PatientInfo(patient))));
            secured.MapPost("ChangePassword", (ChangePasswordRequest request) => WithPatient(data, request.PatientId, patient =>
            {
                if (patient.PasswordHash != request.OldPassword)
                    return Fail("Mevcut şifreniz hatalı!");
                patient.PasswordHash = request.NewPassword;
                return Ok(true);
            }));
            secured.MapPost("GetAppointmentConfirm", (PatientRequest request) => WithPatient(data, request.PatientID, patient =>
            {
                var next = patient.Appointments.Where(a => a.Date >= DateTime.Today && !a.Confirmed).OrderBy(a => a.Date).FirstOrDefault();
                return next == null ? Fail("Onay bekleyen randevunuz yok.")
                    : Ok(new { next.AppointmentID, AppointmentDate = next.Date, InfoString = $"{next.Date:dd.MM.yyyy}, {TimeSpan.Parse(next.Start):hh\\:mm}, {next.Clinic}" });
            }));
            secured.MapPost("AppointmentConfirm", (IdRequest request) =>
            {
                var appointment = data.Patients.SelectMany(p => p.Appointments).FirstOrDefault(a => a.AppointmentID == request.Id);
                if (appointment == null)
                    return Fail("Randevu bulunamadı!");
                appointment.Confirmed = true;
                return Ok(true);
            });
            secured.MapPost("GetAppointmentReport", (PatientRequest request) => WithPatient(data, request.PatientID, patient =>
                Ok(patient.Appointments.Where(a => a.Date < DateTime.Today).GroupBy(a => a.Kind)
                    .Select(g => new { Name = g.Key, Dates = g.Select(a => a.Date).OrderByDescending(d => d) }))));
            secured.MapPost("GetPatientNote", (PatientRequest request) => WithPatient(data, request.PatientID, patient => Ok(patient.Notes)));
            secured.MapPost("GetNotification", (PatientRequest request) => WithPatient(data, request.PatientID, patient =>
                Ok(patient.Notifications.Select(n => new { CreatedDatetime = n.Date, n.ShortContent, n.Content }))));
            secured.MapPost("GetPatientPhoto", (PatientRequest request, HttpRequest http) => WithPatient(data, request.PatientID, patient =>
                Ok(patient.Photos.Select(p => new { ImagePath = FileUrl(http, p.File), p.TypeName }))));
            secured.MapPost("BrokenBraceAdd", (BrokenBraceRequest request) => WithPatient(data, request.PatientID, patient =>
            {
                if (request.BrokenBraces == null || request.BrokenBraces.Count == 0)
                    return Fail("En az bir diş seçilmelidir.");
                patient.BrokenBraces.AddRange(request.BrokenBraces.Select(tooth => new Dated { Date = DateTime.Today, Tooth = tooth }));
                patient.Rebond += request.BrokenBraces.Count;
                return Ok(true);
            }));
            secured.MapPost("BrokenBraceGet", (PatientRequest request) => WithPatient(data, request.PatientID, patient =>
                Ok(patient.BrokenBraces.GroupBy(b => b.Date).OrderByDescending(g => g.Key)
                    .Select(g => new { Name = g.Key.ToString("yyyy-MM-dd"), Value = g.Count() }))));
            secured.MapPost("GetConversation", (PatientRequest request) => WithPatient(data, request.PatientID, patient => Ok(new { patient.ConversationId })));
            secured.MapPost("GetMessage", (PatientRequest request, HttpRequest http) => WithPatient(data, request.PatientID, patient => Ok(new
            {
                ConversationDetail = new { patient.ConversationId },
                Messages = patient.Messages.Select(m => new
                {
                    patient.ConversationId,
                    MessageTypeId = m.Type,
                    m.Message,
                    AttachmentUrl = m.Attachment == null ? null : FileUrl(http, m.Attachment),
                    HasAttacment = m.Type == 2,
                    IsFromAgent = m.FromDoctor,
                    MessageFromId = m.FromDoctor ? 0 : patient.PatientID,
                    SendedDatetime = m.Sent.ToString("yyyy-MM-dd'T'HH:mm:ss.fff")
                })
            })));
            secured.MapPost("SendMessage", (MessageRequest request, HttpRequest http) =>
            {
                var patient = data.Patients.FirstOrDefault(p => p.ConversationId == request.ConversationId);
                if (patient == null)
                    return Fail("Görüşme bulunamadı!");
                var message = new ChatMessage { Sent = DateTime.Now, Type = request.MessageTypeId, Message = request.Message, Attachment = request.AttachmentUrl };
                if (!string.IsNullOrEmpty(request.AttachmentData))
                {
                    var name = $"upload-{Guid.NewGuid():N}{request.AttachmentType}";
                    data.Uploads[name] = Convert.FromBase64String(request.AttachmentData);
                    message.Attachment = FileUrl(http, name);
                }
                patient.Messages.Add(message);
                return Ok(true);
            });
            secured.MapPost("GetPaymentSummary", (PatientRequest request) => WithPatient(data, request.PatientID, patient =>
            {
                var paid = patient.Payments.Sum(p => p.Amount);
                var left = paid;
                var reconciliation = patient.Installments.OrderBy(i => i.Date).Select(i =>
                {
                    var applied = Math.Min(left, i.Amount);
                    left -= applied;
                    return new { i.Date.Year, i.Date.Month, Balance = i.Amount - applied, PaymentPeriod = i.Date.ToString("MM.yyyy") };
                }).ToList();
                return Ok(new
                {
                    patient.TreatmentPrice,
                    patient.TreatmentDiscount,
                    TotalPayment = paid,
                    TreatmentPaymentBalance = patient.TreatmentPrice - patient.TreatmentDiscount - paid,
                    Reconciliation = reconciliation
                });
            }));

            // Photos and chat images: the files beside the program and the uploads held in memory.
            app.MapGet("files/{name}", (string name) =>
            {
                if (data.Uploads.TryGetValue(name, out var bytes))
                    return Results.File(bytes, "image/" + Path.GetExtension(name).TrimStart('.'));
                var path = Path.Combine(AppContext.BaseDirectory, "files", Path.GetFileName(name));
                return File.Exists(path) ? Results.File(path, "image/png") : Results.NotFound();
            });
            return app;
        }

        static object Ok(object data) => new { Result = true, Data = data, Message = "" };

        static object Fail(string message) => new { Result = false, Data = (object)null, Message = message };

        static object Store(List<JsonElement> list, JsonElement request, string message)
        {
            lock (list)
                list.Add(request.Clone());
            return new { Result = true, Data = (object)null, Message = message };
        }

        static object WithPatient(ClinicData data, int patientId, Func<Patient, object> answer)
        {
            var patient = data.Patients.FirstOrDefault(p => p.PatientID == patientId);
            if (patient == null)
                return Fail("Hasta bulunamadı!");
            lock (patient)
                return answer(patient);
        }

        static string FileUrl(HttpRequest http, string file) =>
            Uri.IsWellFormedUriString(file, UriKind.Absolute) ? file : $"{http.Scheme}://{http.Host}/files/{file}";

        static object PatientInfo(Patient patient)
        {
            var next = patient.Appointments.Where(a => a.Date >= DateTime.Today).OrderBy(a => a.Date).FirstOrDefault();
            var last = patient.Appointments.Where(a => a.Date < DateTime.Today).OrderByDescending(a => a.Date).FirstOrDefault();
            return new
            {
                patient.PatientID,
                patient.ProtocolNo,
                patient.FirstName,
                patient.LastName,
                patient.PhoneNumber,
                patient.Email,
                patient.BirthDate,
                AppointmentDate = next?.Date,
                AppointmentTime = next?.Start,
                TotalPayment = patient.Payments.Sum(p => p.Amount),
                patient.TreatmentDiscount,
                patient.TreatmentPrice,
                NextAppointmentSpecified = next != null,
                NextAppointmentDate = next?.Date,
                NextAppointmentStartTime = next?.Start,
                NextAppointmentFinishTime = next?.Finish,
                NextAppointmentClinic = next?.Clinic,
                LastAppointmentSpecified = last != null,
                LastAppointmentDate = last?.Date,
                LastAppointmentStartTime = last?.Start,
                LastAppointmentFinishTime = last?.Finish,
                patient.Cleanliness,
                patient.Rebond
            };
        }

        static string Md5(string text) =>
            Convert.ToHexString(System.Security.Cryptography.MD5.HashData(System.Text.Encoding.UTF8.GetBytes(text ?? ""))).ToLowerInvariant();
    }
}
