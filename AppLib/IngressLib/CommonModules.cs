namespace AppLib.IngressLib
{
    /// <summary>Names shared by the modules.</summary>
    public static class CommonModules
    {
        /// <summary>The prefix of the program's own tables (iAS_ExportAttn_PayrollTemplate, ...).</summary>
        public static string TablePrefix()
        {
            return "iAS_";
        }
    }
}
