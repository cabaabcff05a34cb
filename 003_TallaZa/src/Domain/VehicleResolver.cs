/*
 * Wraps one VehicleInformation together with a preferVinUiSelector flag.
 */
namespace TallaZa.Domain
{
    public class VehicleResolver
    {
        public VehicleInformation vehicleInformation { get; set; }
        public bool preferVinUiSelector { get; set; }
    }
}
