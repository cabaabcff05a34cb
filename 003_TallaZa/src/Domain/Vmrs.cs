/*
 * Holds a Componentidentifier plus workAccomplished, which is typed as object.
 */
namespace TallaZa.Domain
{
    public class Vmrs
    {
        public object workAccomplished { get; set; }
        public Componentidentifier componentIdentifier { get; set; }
    }
}
