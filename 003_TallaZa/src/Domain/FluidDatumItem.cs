/*
 * Fluid details held as strings: application, standard and metric volume with units, spec, notes
 * and stdHeavy.
 */
namespace TallaZa.Domain
{
    public class FluidDatumItem
    {
        public string application { get; set; }
        public string standardVolume { get; set; }
        public string standardUnit { get; set; }
        public string metricVolume { get; set; }
        public string metricUnit { get; set; }
        public string fluidSpec { get; set; }
        public string note { get; set; }
        public string stdHeavy { get; set; }
        /// <summary>
        /// Typed as object, so any kind of value can be stored here.
        /// </summary>
        public object nMvcq { get; set; }
    }
}
