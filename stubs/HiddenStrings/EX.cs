// Stand-in for the hidden-string class EX.EX: each key is given by name, as a constant the callers
// switch on, and its placeholder is the name; nothing decoded.
namespace EX
{
    public static class EX
    {
        public const string ANicgUnEEs = nameof(ANicgUnEEs);

        public const string Aw1cnTQ5FF = nameof(Aw1cnTQ5FF);

        public const string DYCcNUrJHl = nameof(DYCcNUrJHl);

        public const string DrWcjhtNMZ = nameof(DrWcjhtNMZ);

        public const string Gc1co9Du4F = nameof(Gc1co9Du4F);

        public const string IABcIGgN92 = nameof(IABcIGgN92);

        public const string L4Rclepskk = nameof(L4Rclepskk);

        public const string MgKcP5YMSH = nameof(MgKcP5YMSH);

        public const string PGAcvVmAJR = nameof(PGAcvVmAJR);

        public const string UEYc7DblsU = nameof(UEYc7DblsU);

        public const string ZBOcaSCaEH = nameof(ZBOcaSCaEH);

        public const string iQScclB0uq = nameof(iQScclB0uq);

        public const string mb1cfA7JIP = nameof(mb1cfA7JIP);
    }
}
