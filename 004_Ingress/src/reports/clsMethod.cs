using System.Runtime.CompilerServices;

namespace Ingress.reports
{
    // The name of the method an error log entry is written from.
    internal static class clsMethod
    {
        public static string GetCurrentMethodName([CallerMemberName] string name = "")
        {
            return name;
        }
    }
}
