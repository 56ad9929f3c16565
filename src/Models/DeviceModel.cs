/*
 * Describes one device: owner patient ID, device identifier, maker, model, platform, OS and app
 * versions, and whether notifications are wanted.
 */
namespace CyraNia.Models
{
    public class DeviceModel
    {
        public int PatientID { get; set; }
        public string DeviceID { get; set; }
        public string Manufacturer { get; set; }
        public string AppVersion { get; set; }
        public string Model { get; set; }
        public string Platform { get; set; }
        public string OSVersion { get; set; }
        public bool SendNotification { get; set; }
    }
}
