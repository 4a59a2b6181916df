// Stand-in for the hidden-string class Ingressus.Properties.Strings: each key is given by name, and its
// placeholder is the name; nothing decoded. The two keys that open the lines of the saved server file
// end in '=', the separator that file's reader (Helper.ReadServerConfig) splits on.
namespace Ingressus.Properties
{
    public static class Strings
    {
        public static string AMxQK1vUv7P => nameof(AMxQK1vUv7P);

        public static string AdCUU1VeLed => nameof(AdCUU1VeLed);

        public static string BBQwax5veB0 => nameof(BBQwax5veB0);

        public static string COVud2036nn => nameof(COVud2036nn);

        public static string Ecddp1zM9Kf => nameof(Ecddp1zM9Kf);

        public static string EeKad1QGHDn => nameof(EeKad1QGHDn);

        public static string Ep8yc1THB7r => nameof(Ep8yc1THB7r);

        public static string Feirz1kLR6b => nameof(Feirz1kLR6b);

        public static string Gtrpwc9LJrL => nameof(Gtrpwc9LJrL);

        public static string ICal1pCuOxY => nameof(ICal1pCuOxY);

        public static string ICpfi1rXMXT => nameof(ICpfi1rXMXT);

        public static string IvUbL5BrkW => nameof(IvUbL5BrkW);

        public static string JUF6E1WPmYf => nameof(JUF6E1WPmYf);

        public static string KbYTHBh8svP => nameof(KbYTHBh8svP);

        public static string Khtpl11fOYn => nameof(Khtpl11fOYn);

        public static string LNSeu2058Di => nameof(LNSeu2058Di);

        public static string LkWuc1lfRP0 => nameof(LkWuc1lfRP0);

        public static string MBMal18qQ0l => nameof(MBMal18qQ0l);

        public static string N7ArRwzinyGVasaeOiM => nameof(N7ArRwzinyGVasaeOiM);

        public static string NQ80cDy2OsH => nameof(NQ80cDy2OsH);

        public static string OsIRV1dyFNX => nameof(OsIRV1dyFNX);

        public static string TKZcw1c3ldj9 => nameof(TKZcw1c3ldj9);

        public static string UkrtL1VLWKn => nameof(UkrtL1VLWKn);

        public static string VWYUc1PNEP3 => nameof(VWYUc1PNEP3);

        public static string Wntdelw1zhZ => nameof(Wntdelw1zhZ);

        public static string ZFYwA1ju0lS => nameof(ZFYwA1ju0lS);

        public static string ZuD8bx57DKm => nameof(ZuD8bx57DKm);

        public static string ahsCY1NepRM => nameof(ahsCY1NepRM);

        public static string cO5tc138oVn => nameof(cO5tc138oVn);

        public static string cgWrw13tGj6 => nameof(cgWrw13tGj6);

        public static string dceeO9nJuddUC => nameof(dceeO9nJuddUC);

        public static string fogzc1984CB => nameof(fogzc1984CB);

        public static string iW0kzsJhk9d => nameof(iW0kzsJhk9d);

        public static string ipVRr1Dcrw7 => nameof(ipVRr1Dcrw7);

        public static string jSco71bLhgr => nameof(jSco71bLhgr);

        public static string jY6U51s1y9q => nameof(jY6U51s1y9q);

        public static string kXDWc1nVQ65 => nameof(kXDWc1nVQ65);

        public static string mlbwu1fDbY7 => nameof(mlbwu1fDbY7);

        public static string oHWFS1jXl5A => nameof(oHWFS1jXl5A);

        public static string oNvip18SO4V => nameof(oNvip18SO4V);

        public static string oqP9A1hmgEc => nameof(oqP9A1hmgEc);

        public static string ovrEn1e44ng => nameof(ovrEn1e44ng);

        public static string p6eXp1tymsQ => nameof(p6eXp1tymsQ);

        public static string pCbRH1AO7jp => nameof(pCbRH1AO7jp);

        public static string q70z1ypoR4X => nameof(q70z1ypoR4X);

        public static string qnaVd1a79v87 => nameof(qnaVd1a79v87) + "=";

        public static string tquNj1t8B5c => nameof(tquNj1t8B5c);

        public static string uCRwc1c3dnF8 => nameof(uCRwc1c3dnF8) + "=";

        public static string vbISU1YFO0q => nameof(vbISU1YFO0q);

        public static string ypdsc1G1FX => nameof(ypdsc1G1FX);

        public static string z5REL1iuH4l => nameof(z5REL1iuH4l);

        public static string zX7H417ksRW => nameof(zX7H417ksRW);
    }
}
