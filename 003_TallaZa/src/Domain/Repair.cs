/*
 * Groups a string Key with a list of labor operations and a list of parts.
 */
using System.Collections.Generic;

namespace TallaZa.Domain {

    public class Repair {
        public string Key { get; set; }
        public List<LaborLevelDatum> Operations { get; set; }
        public List<PartDatum> Parts { get; set; }
    }
}
