// Stand-in for the hidden-string class globalString: each key is given by name, as a constant,
// and its placeholder is the name; nothing decoded.
public static class globalString
{
    public const string ADU = nameof(ADU);

    public const string APe = nameof(APe);

    public const string AdB = nameof(AdB);

    public const string AiD = nameof(AiD);

    public const string AsRQ = nameof(AsRQ);

    public const string AyB = nameof(AyB);

    public const string HSC = nameof(HSC);

    public const string MPC = nameof(MPC);

    public const string MSd = nameof(MSd);

    public const string Stranger = nameof(Stranger);

    public const string TBu = nameof(TBu);

    public const string ZIF = nameof(ZIF);
}
