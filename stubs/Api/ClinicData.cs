// Stand-in for the clinic's JSON API: its data, read from data.json beside the program. Day and
// Month offsets in the file are turned into dates from today; changes stay in memory.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace CyraNia.Api
{
    public class ClinicData
    {
        public string AppToken { get; set; }
        public List<string> Announcements { get; set; } = new();
        public List<Patient> Patients { get; set; } = new();

        // What the app reported, kept in memory.
        public List<JsonElement> Devices { get; } = new();
        public List<JsonElement> Logs { get; } = new();
        public List<JsonElement> SignUps { get; } = new();
        public Dictionary<string, byte[]> Uploads { get; } = new();

        public static ClinicData Load(string file)
        {
            var data = JsonSerializer.Deserialize<ClinicData>(File.ReadAllText(file));
            foreach (var patient in data.Patients)
                patient.Resolve(DateTime.SpecifyKind(DateTime.Today, DateTimeKind.Unspecified));
            return data;
        }
    }

    public class Patient
    {
        public int PatientID { get; set; }
        public string Username { get; set; }
        public string PasswordHash { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string ProtocolNo { get; set; }
        public string PhoneNumber { get; set; }
        public string Email { get; set; }
        public DateTime BirthDate { get; set; }
        public double Cleanliness { get; set; }
        public int Rebond { get; set; }
        public decimal TreatmentPrice { get; set; }
        public decimal TreatmentDiscount { get; set; }
        public int ConversationId { get; set; }
        public List<Appointment> Appointments { get; set; } = new();
        public List<JsonObject> Notes { get; set; } = new();
        public List<Dated> Notifications { get; set; } = new();
        public List<Photo> Photos { get; set; } = new();
        public List<Dated> Payments { get; set; } = new();
        public List<Dated> Installments { get; set; } = new();
        public List<Dated> BrokenBraces { get; set; } = new();
        public List<ChatMessage> Messages { get; set; } = new();

        public void Resolve(DateTime today)
        {
            foreach (var item in Appointments) item.Date = today.AddDays(item.Day);
            foreach (var item in Notifications) item.Date = today.AddDays(item.Day).AddHours(10);
            foreach (var item in Payments) item.Date = today.AddDays(item.Day);
            foreach (var item in BrokenBraces) item.Date = today.AddDays(item.Day);
            foreach (var item in Installments) item.Date = new DateTime(today.Year, today.Month, 1).AddMonths(item.Month);
            foreach (var item in Messages) item.Sent = today.AddDays(item.Day).Add(TimeSpan.Parse(item.Time));
        }
    }

    public class Appointment
    {
        public int AppointmentID { get; set; }
        public int Day { get; set; }
        public DateTime Date { get; set; }
        public string Start { get; set; }
        public string Finish { get; set; }
        public string Clinic { get; set; }
        public string Kind { get; set; }
        public bool Confirmed { get; set; }
    }

    /// <summary>A notification, payment, installment or broken-brace record: its date and what it holds.</summary>
    public class Dated
    {
        public int Day { get; set; }
        public int Month { get; set; }
        public DateTime Date { get; set; }
        public decimal Amount { get; set; }
        public string Tooth { get; set; }
        public string ShortContent { get; set; }
        public string Content { get; set; }
    }

    public class Photo
    {
        public string File { get; set; }
        public string TypeName { get; set; }
    }

    public class ChatMessage
    {
        public int Day { get; set; }
        public string Time { get; set; } = "00:00";
        public DateTime Sent { get; set; }
        public bool FromDoctor { get; set; }
        public int Type { get; set; }
        public string Message { get; set; }
        public string Attachment { get; set; }
    }
}
