using System.Data;

namespace AppLib.lib
{
    public static partial class clsSQL
    {
        /// <summary>Saves an access group's name and time set.</summary>
        public static bool Access_UpdateAccessGroup(string accessGroupID, string name, string timeSetID)
        {
            return clsCommon.SQLUpdateCommand("UPDATE accessgroup SET Name = @name, TimeSetID = @timeset WHERE AccessGroupID = @id",
                P("@name", name, "@timeset", timeSetID.ToInt(), "@id", accessGroupID.ToInt()));
        }
    }
}
