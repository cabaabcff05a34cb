/*
 * Holds vehicle and engine config ids, a message, and a list of Detail entries.
 */
namespace TallaZa.Domain
{
    using System.Collections.Generic;

    public class AcesIds
    {
        public string vehicleId { get; set; }
        public string engineConfigId { get; set; }
        public string message { get; set; }
        public List<Detail> details { get; set; }
    }
}
