namespace Ingress.Access
{
    /// <summary>Runs a statement on the program's database.</summary>
    internal class ClassBase
    {
        public bool DBExecuteNonQuery(ref string sql)
        {
            return AppLib.lib.clsCommon.SQLUpdateCommand(sql);
        }
    }
}
