/*
 * Carries one mutable name string, which stays null until it is assigned.
 */
namespace Ingress.User
{
    public class TableName
    {
        public string Name { get; set; }
    }
}
