/*
 * Part details held as strings: application, callOut, graphic id, note, part number, price and
 * priceCdn.
 */
namespace TallaZa.Domain
{
    public class PartDatumItem
    {
        public string application { get; set; }
        public string callOut { get; set; }
        public string graphicId { get; set; }
        public string note { get; set; }
        public string partNo { get; set; }
        public string price { get; set; }
        public string priceCdn { get; set; }
    }
}
