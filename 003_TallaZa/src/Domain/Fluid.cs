/*
 * Pairs level strings with an array of FluidDatum entries.
 */
namespace TallaZa.Domain
{
    public class Fluid
    {
        public string[] level { get; set; }
        public FluidDatum[] data { get; set; }
    }
}
