/*
 * Holds arrays of LaborLevel, Maintenance, Fluid and Part groups.
 */
namespace TallaZa.Domain
{
    public class PartsAndLabor
    {
        public LaborLevel[] labor { get; set; }
        public Maintenance[] maintenance { get; set; }

        public Fluid[] fluids { get; set; }
        public Part[] parts { get; set; }
    }
}
