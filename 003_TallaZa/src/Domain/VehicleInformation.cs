/*
 * Combines a Vehicle as qualifiers with AcesIds, an m1VehicleId string and a vin string.
 */
namespace TallaZa.Domain
{
    public class VehicleInformation
    {
        public Vehicle qualifiers { get; set; }
        public AcesIds acesIds { get; set; }
        public string m1VehicleId { get; set; }
        public string vin { get; set; }
    }
}
