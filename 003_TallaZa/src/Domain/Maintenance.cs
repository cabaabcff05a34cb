/*
 * Pairs level strings with an array of MaintenanceDatum entries.
 */
namespace TallaZa.Domain
{
    public class Maintenance
    {
        public string[] level { get; set; }
        public MaintenanceDatum[] data { get; set; }


    }
}
