/*
 * One named fluid entry with its FluidDatumItem, a type, level strings and a tab id.
 */
namespace TallaZa.Domain
{
    public class FluidDatum
    {
        public string name { get; set; }
        public FluidDatumItem item { get; set; }
        public string type { get; set; }
        public string[] levels { get; set; }
        public string tabId { get; set; }
    }
}
