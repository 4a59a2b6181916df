using System.Collections.Generic;

namespace AppLib.lib
{
    public static partial class clsSQL
    {
        /// <summary>Removes the user's templates of the version-10 or the older format whose ids are in the list ("3, 7").</summary>
        public static bool User_RemoveFPTemplate(string userID, bool isVersion10, string templateIDs)
        {
            Dictionary<string, object> p = P("@userid", userID, "@version", isVersion10 ? 10 : 9);
            return clsCommon.SQLUpdateCommand("DELETE FROM usertemplate WHERE UserID = @userid AND Version = @version AND id IN (" + InList(templateIDs, p, "t") + ")", p);
        }
    }
}
