/*
 * Pairs one vehicle id with one engine config id, both strings.
 */
namespace TallaZa.Domain
{
    public class Detail
    {
        public string acesVehicleId { get; set; }
        public string acesEngineConfigId { get; set; }
    }


}
