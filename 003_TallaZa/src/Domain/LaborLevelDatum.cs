/*
 * One named labor operation with a note, a type, level strings, its LaborLevelDatumItem details
 * and a Vmrs block.
 */
namespace TallaZa.Domain
{
    public class LaborLevelDatum
    {
        public string name { get; set; }
        public string note { get; set; }
        public string operation { get; set; }
        public string type { get; set; }
        public LaborLevelDatumItem item { get; set; }
        public string[] levels { get; set; }
        public Vmrs vmrs { get; set; }
    }
}
