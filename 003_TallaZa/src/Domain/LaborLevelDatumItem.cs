/*
 * Labor item fields, all strings: application, note, skill, laborTime and warrTime.
 */
namespace TallaZa.Domain
{
    public class LaborLevelDatumItem
    {
        public string application { get; set; }
        public string note { get; set; }
        public string skill { get; set; }
        public string laborTime { get; set; }
        public string warrTime { get; set; }
    }
}
