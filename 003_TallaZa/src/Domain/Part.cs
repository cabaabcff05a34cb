/*
 * Pairs level strings with an array of PartDatum entries.
 */
namespace TallaZa.Domain
{
    public class Part
    {
        public string[] level { get; set; }
        public PartDatum[] data { get; set; }
    }
}
