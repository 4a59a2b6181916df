// Stand-in for the hidden-string class Ingress.Properties.Keys: each key is a method of its own,
// and its placeholder is the method's name; nothing decoded.
namespace Ingress.Properties
{
    public static class Keys
    {
        public static string DCf4WqSDV0gWs1() => nameof(DCf4WqSDV0gWs1);

        public static string ExVwrCROyADlA0() => nameof(ExVwrCROyADlA0);

        public static string HURKbX6tQQ8SU11() => nameof(HURKbX6tQQ8SU11);

        public static string JRE0JXBCvD5RS6() => nameof(JRE0JXBCvD5RS6);

        public static string JWJ3qAqzGCnvK2() => nameof(JWJ3qAqzGCnvK2);

        public static string LCu0LZL9yhifV4() => nameof(LCu0LZL9yhifV4);

        public static string PF3Ow7wOsuimE4() => nameof(PF3Ow7wOsuimE4);

        public static string PgHd9vdJx0rp61() => nameof(PgHd9vdJx0rp61);

        public static string RdH6O3uTuasTV1() => nameof(RdH6O3uTuasTV1);

        public static string SCmpWN1au8x3x2() => nameof(SCmpWN1au8x3x2);

        public static string TkAKwOkkbq1139() => nameof(TkAKwOkkbq1139);

        public static string YkTPyxtzt3SPp4() => nameof(YkTPyxtzt3SPp4);

        public static string cv2Ok4k33XJ61() => nameof(cv2Ok4k33XJ61);

        public static string eQ8qKMRRRuIyG2() => nameof(eQ8qKMRRRuIyG2);

        public static string guUO2rkaBdlAd0() => nameof(guUO2rkaBdlAd0);

        public static string nf5eyXe5OL941() => nameof(nf5eyXe5OL941);
    }
}
