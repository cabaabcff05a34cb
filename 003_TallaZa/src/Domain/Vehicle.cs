/*
 * Twelve string qualifiers for a vehicle, from year, make and model to engine, body, drive and
 * transmission details; nothing here parses or checks them.
 */
namespace TallaZa.Domain
{
    public class Vehicle
    {
        /// <summary>
        /// Even the year is stored as a string.
        /// </summary>
        public string year { get; set; }
        public string make { get; set; }
        public string model { get; set; }
        public string engine { get; set; }
        public string subModel { get; set; }
        public string fuelType { get; set; }
        public string engineCode { get; set; }
        public string bodyStyle { get; set; }
        public string driveType { get; set; }
        public string transferCaseType { get; set; }
        public string transmissionControlType { get; set; }
        public string transmissionCode { get; set; }
    }
}
