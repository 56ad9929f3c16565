/*
 * Named point with an integer ID and latitude and longitude as doubles.
 */
namespace CyraNia.Models
{
    public class LocationModel
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public double Latitude { get; set; }
        public double Longitude { get; set; }
    }
}
