/*
 * Maintenance labor entry; unlike LaborLevelDatumItem, warrTime and skill are typed object, so
 * they accept any value.
 */
namespace TallaZa.Domain
{
    public class MaintenanceLabor
    {
        public string application { get; set; }
        public string laborTime { get; set; }
        public string note { get; set; }
        public object warrTime { get; set; }
        public object skill { get; set; }
        public string type { get; set; }
        public string[] levels { get; set; }
    }
}
