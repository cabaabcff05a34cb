/*
 * Pairs level strings with an array of LaborLevelDatum entries.
 */
namespace TallaZa.Domain
{
    public class LaborLevel
    {
        public string[] level { get; set; }
        public LaborLevelDatum[] data { get; set; }
    }
}
