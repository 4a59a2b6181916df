using System.Collections.Generic;

namespace AppLib.lib
{
    /// <summary>The card log of the users (the audit trail's CardLog entries that clsFuncs.SQLInsertCardLog writes).</summary>
    public static class UsCardLog
    {
        /// <summary>Removes one entry of the card log.</summary>
        public static bool RemoveRecord(string sCardID)
        {
            return clsCommon.SQLUpdateCommand("DELETE FROM audittrail WHERE id = @id AND tablename = 'CardLog'",
                new Dictionary<string, object> { { "@id", sCardID.ToInt() } });
        }
    }
}
