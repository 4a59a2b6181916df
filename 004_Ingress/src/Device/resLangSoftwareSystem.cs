namespace Ingress.lib
{
    /// <summary>
    /// The keys of the system texts that pnlDevice shows through clsFuncs.PopulateMultilangual,
    /// each named by itself.
    /// </summary>
    public static class resLangSoftwareSystem
    {
        public const string strError = "strError";
        public const string strMinute = "strMinute";
        public const string strNoRecord = "strNoRecord";
    }
}
