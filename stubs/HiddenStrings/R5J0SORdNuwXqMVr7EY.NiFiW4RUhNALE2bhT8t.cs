// Stand-in for R5J0SORdNuwXqMVr7EY.NiFiW4RUhNALE2bhT8t, the hidden-string runtime's start-up call that
// screens make before reading hidden strings: the stand-in decodes nothing, so there is nothing to start.
namespace R5J0SORdNuwXqMVr7EY
{
    public static class NiFiW4RUhNALE2bhT8t
    {
        public static void yBluKPdzapjvl()
        {
        }
    }
}
