/*
 * Plain holder of three string levels: system, assembly and component.
 */
namespace TallaZa.Domain
{
    public class Componentidentifier
    {
        public string systemLevel { get; set; }
        public string assemblyLevel { get; set; }
        public string componentLevel { get; set; }
    }
}
