using AppLib.core;

namespace AppLib.Data
{
    public static partial class Function
    {
        /// <summary>Whether MySQL's own dump tool can be found on this machine (the backup then runs through it).</summary>
        public static bool IsMySQLInstalled()
        {
            return DatabaseCmd.FindTool("mysqldump") != null;
        }
    }
}
