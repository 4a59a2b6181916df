/*
 * Holds two independently settable strings, DisplayContent and ValueContent, both null until
 * assigned.
 */
namespace Ingress.User
{
    public class ADColumn
    {
        public string DisplayContent { get; set; }
        public string ValueContent { get; set; }
    }
}
