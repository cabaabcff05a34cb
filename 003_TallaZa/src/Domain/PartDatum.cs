/*
 * One named part entry with a note, its PartDatumItem and level strings.
 */
namespace TallaZa.Domain
{
    public class PartDatum
    {
        public string name { get; set; }
        public string note { get; set; }
        public PartDatumItem item { get; set; }
        public string[] levels { get; set; }
    }
}
