// The captions of the batch duty screen (a resource class of 004 that exists nowhere); each value is its own name.
namespace Ingress.Resources
{
    public static class AppStrings
    {
        public static string resPosition { get { return "resPosition"; } }
        public static string resUnitCoef { get { return "resUnitCoef"; } }
        public static string resUnitDepartmant { get { return "resUnitDepartmant"; } }
        public static string resbtnDWs { get { return "resbtnDWs"; } }
        public static string resbtnDayPlan { get { return "resbtnDayPlan"; } }
        public static string reschkSelect { get { return "reschkSelect"; } }
        public static string restxtshift { get { return "restxtshift"; } }
        public static string resworkYear { get { return "resworkYear"; } }
    }
}
