using System.Collections.Generic;
using System.Data;

namespace AppLib.lib
{
    public static partial class clsFuncs
    {
        /// <summary>An "IN (...)" list of parameters for the comma-separated IDs, with the values added to the parameters; null for no ID.</summary>
        private static string InListOfIDs(string sIDList, Dictionary<string, object> dictParams)
        {
            List<string> lstNames = new List<string>();
            foreach (string sID in (sIDList ?? string.Empty).Split(','))
            {
                if (sID.Trim() == string.Empty)
                    continue;
                string sName = "@id" + lstNames.Count;
                lstNames.Add(sName);
                dictParams[sName] = clsCommon.ToInt(sID);
            }
            return lstNames.Count == 0 ? null : "IN (" + string.Join(", ", lstNames) + ")";
        }

        /// <summary>All sounds (ID, the sound as base64, name: the order the sound page reads them by).</summary>
        public static DataTable GetAllSystemMedia()
        {
            return clsCommon.SQLDataTable("SELECT MediaID, Media, MediaName FROM systemmedia ORDER BY MediaName");
        }

        /// <summary>The names and IDs of all sounds (the name first, as the alarm page's sound list and the sound page's audit read it).</summary>
        public static DataTable GetAllSystemMediaName()
        {
            return clsCommon.SQLDataTable("SELECT MediaName, MediaID FROM systemmedia ORDER BY MediaName");
        }

        /// <summary>The names and IDs of the sounds that the comma-separated list of kept IDs does not hold (those the sound page's Apply removes); all when it holds none.</summary>
        public static DataTable GetSystemMediaName(string sIDList)
        {
            Dictionary<string, object> dictParams = new Dictionary<string, object>();
            string sIn = InListOfIDs(sIDList, dictParams);
            return sIn == null ? GetAllSystemMediaName() : clsCommon.SQLDataTable("SELECT MediaName, MediaID FROM systemmedia WHERE MediaID NOT " + sIn + " ORDER BY MediaName", dictParams);
        }

        /// <summary>The name of the sound; empty when there is none.</summary>
        public static string GetSystemMediaNameByID(string sMediaID)
        {
            return clsCommon.SQLGetSingleRecord("SELECT MediaName FROM systemmedia WHERE MediaID = @id", Params("@id", clsCommon.ToInt(sMediaID)));
        }

        /// <summary>The ID of the sound of that name; empty when there is none.</summary>
        public static string GetSystemMediaIDByName(string sName)
        {
            return clsCommon.SQLGetSingleRecord("SELECT MediaID FROM systemmedia WHERE MediaName = @name", Params("@name", (sName ?? string.Empty).Trim()));
        }

        /// <summary>Adds a sound (its file as base64).</summary>
        public static bool InsertSystemMedia(string sName, string sMediaBase64)
        {
            return clsCommon.SQLUpdateCommand("INSERT INTO systemmedia (MediaName, Media) VALUES (@name, @media)", Params("@name", (sName ?? string.Empty).Trim(), "@media", sMediaBase64 ?? string.Empty));
        }

        /// <summary>Removes the sounds that the comma-separated list of kept IDs (the sound page's rows) does not hold; all when it holds none.</summary>
        public static bool RemoveSystemMediaByID(string sIDList)
        {
            Dictionary<string, object> dictParams = new Dictionary<string, object>();
            string sIn = InListOfIDs(sIDList, dictParams);
            return clsCommon.SQLUpdateCommand("DELETE FROM systemmedia" + (sIn == null ? string.Empty : " WHERE MediaID NOT " + sIn), dictParams);
        }

        /// <summary>Removes all sounds.</summary>
        public static bool RemoveAllSystemMedia()
        {
            return clsCommon.SQLUpdateCommand("DELETE FROM systemmedia");
        }

        /// <summary>All custom fields of the users (ID, name, data, type).</summary>
        public static DataTable GetAllFieldCustomization()
        {
            return clsCommon.SQLDataTable("SELECT ID, ItemName, ItemData, ItemType FROM fieldcustomization ORDER BY ID");
        }

        /// <summary>The custom field's row.</summary>
        public static DataTable GetFieldCustomizationByID(string sID)
        {
            return clsCommon.SQLDataTable("SELECT ID, ItemName, ItemData, ItemType FROM fieldcustomization WHERE ID = @id", Params("@id", clsCommon.ToInt(sID)));
        }

        /// <summary>Adds a custom field (name, data such as its choices, type) and gives its new ID; 0 when it can't be added.</summary>
        public static long InsertFieldCustomization(string sItemName, string sItemData, string sItemType)
        {
            Dictionary<string, object> dictParams = Params("@name", (sItemName ?? string.Empty).Trim(), "@data", sItemData ?? string.Empty, "@type", sItemType ?? string.Empty);
            if (!clsCommon.SQLUpdateCommand("INSERT INTO fieldcustomization (ItemName, ItemData, ItemType) VALUES (@name, @data, @type)", dictParams))
                return 0;
            return clsCommon.ToInt(clsCommon.SQLGetSingleRecord("SELECT MAX(ID) FROM fieldcustomization WHERE ItemName = @name", dictParams));
        }

        /// <summary>Stores one field (ItemName, ItemData, ItemType) of the custom field.</summary>
        public static bool UpdateFieldCustomization(string sID, string sFieldName, string sValue)
        {
            return UpdateColumnByKey("fieldcustomization", "ID", clsCommon.ToInt(sID), sFieldName, sValue);
        }

        /// <summary>Removes the custom field.</summary>
        public static bool RemoveFieldCustomization(string sID)
        {
            return clsCommon.SQLUpdateCommand("DELETE FROM fieldcustomization WHERE ID = @id", Params("@id", clsCommon.ToInt(sID)));
        }
    }
}
