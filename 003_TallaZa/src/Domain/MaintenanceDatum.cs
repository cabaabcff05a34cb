/*
 * Wraps only an array of MaintenanceLabor entries and nothing else.
 */
namespace TallaZa.Domain
{
    public class MaintenanceDatum
    {
        public MaintenanceLabor[] labor { get; set; }
    }
}
