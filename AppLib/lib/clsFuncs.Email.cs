using System.Collections.Generic;
using System.Data;

namespace AppLib.lib
{
    public static partial class clsFuncs
    {
        /// <summary>
        /// All e-mail recipients of the system's messages: ID, name, address, and the same under
        /// the names the recipient pickers read (MemberName, EmailAddress, Value, an empty Display).
        /// </summary>
        public static DataTable GetAllSystemEmail()
        {
            return clsCommon.SQLDataTable("SELECT RecipientID, Name, Email, Name AS MemberName, Email AS EmailAddress, Email AS Value, '' AS Display FROM systememail ORDER BY Name");
        }

        /// <summary>Adds an e-mail recipient.</summary>
        public static bool InsertSystemEmailRecipient(string sName, string sEmail)
        {
            return clsCommon.SQLUpdateCommand("INSERT INTO systememail (Name, Email) VALUES (@name, @email)",
                Params("@name", (sName ?? string.Empty).Trim(), "@email", (sEmail ?? string.Empty).Trim()));
        }

        /// <summary>Changes the name and address of an e-mail recipient.</summary>
        public static bool UpdateSystemEmailRecipient(string sRecipientID, string sName, string sEmail)
        {
            return clsCommon.SQLUpdateCommand("UPDATE systememail SET Name = @name, Email = @email WHERE RecipientID = @id",
                Params("@name", (sName ?? string.Empty).Trim(), "@email", (sEmail ?? string.Empty).Trim(), "@id", clsCommon.ToInt(sRecipientID)));
        }

        /// <summary>
        /// Removes the e-mail recipients that the list of kept IDs (quoted and comma-separated,
        /// "'3','7'") does not hold; all of them when it holds none.
        /// </summary>
        public static bool RemoveSystemEmailByID(string sRecipientIDList)
        {
            Dictionary<string, object> dictParams = new Dictionary<string, object>();
            string sIn = InListOfIDs((sRecipientIDList ?? string.Empty).Replace("'", string.Empty), dictParams);
            return clsCommon.SQLUpdateCommand("DELETE FROM systememail" + (sIn == null ? string.Empty : " WHERE RecipientID NOT " + sIn), dictParams);
        }

        /// <summary>Removes all e-mail recipients.</summary>
        public static bool RemoveAllSystemEmail()
        {
            return clsCommon.SQLUpdateCommand("DELETE FROM systememail");
        }

        /// <summary>The ID of the recipient with the address; empty when there is none.</summary>
        public static string GetSystemEventRecipientIDByEmail(string sEmail)
        {
            return clsCommon.SQLGetSingleRecord("SELECT RecipientID FROM systememail WHERE Email = @email", Params("@email", (sEmail ?? string.Empty).Trim()));
        }
    }
}
