/*
 * Declares clsTemp, an empty public class with no members.
 */
namespace Ingress.lib
{
    public class clsTemp
    {
    }
}
