using System;
using AppLib.IngressLib;

namespace AppLib.Data
{
    public static partial class Function
    {
        /// <summary>
        /// Fills the two dates with the range of the preset a date combo box holds (its value is
        /// the preset's name, as ComboBoxEdit_Selection_Date gives it). A value that names no
        /// preset ("Custom") leaves both dates as they are.
        /// </summary>
        public static void DateTime_Select(string selection, ref DateTime dateFrom, ref DateTime dateTo)
        {
            if (System.Enum.TryParse(selection, true, out DateSelection preset) && !int.TryParse(selection, out _))
                GetDateSelection(preset, ref dateFrom, ref dateTo);
        }

        /// <summary>How users are identified (SystemUserIDMode's value), as winGenerateQR reads it.</summary>
        public static int checkSystemUserIDMode()
        {
            return (int)SystemSettings.SystemUserIDMode;
        }
    }
}
