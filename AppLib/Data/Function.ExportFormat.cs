using System;
using AppLib.lib;

namespace AppLib.Data
{
    public static partial class Function
    {
        /// <summary>
        /// Keeps the type of a file the user chose (its extension, ".csv") as the favourite export format.
        /// True, with the format, when the extension names an export type other than the current favourite
        /// and the setting is stored.
        /// </summary>
        public static bool SaveFavouriteExportExtension(string extension, ref ExportFormat format)
        {
            string sName = (extension ?? string.Empty).Trim().TrimStart('.');
            if (sName.Equals("htm", StringComparison.OrdinalIgnoreCase)) sName = "HTML";
            if (sName == string.Empty || !Enum.TryParse(sName, true, out ExportFormat chosen) || chosen == ExportFormat.NONE)
                return false;
            if (chosen == IngressLib.SystemSettings.DefaultExportFormat || !clsFuncs.UpdateSystemSettings("DefaultExportFormat", chosen.ToString()))
                return false;
            format = chosen;
            return true;
        }
    }
}
