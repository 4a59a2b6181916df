namespace Ingress
{
    /// <summary>
    /// The modules whose ribbon items MainWindow.DisableAllBarItemByModules turns off apart from
    /// the rest.
    /// </summary>
    internal static class Module_Name
    {
        public const string INOUT = "INOUT";
        public const string MOBILE = "MOBILE";
    }
}
