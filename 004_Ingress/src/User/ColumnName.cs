/*
 * Carries one mutable header string, which stays null until it is assigned.
 */
namespace Ingress.User
{
    public class ColumnName
    {
        public string Header { get; set; }
    }
}
