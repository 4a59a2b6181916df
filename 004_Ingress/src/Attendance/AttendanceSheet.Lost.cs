using System.Collections.Generic;
using System.Data;
using AppLib.lib;

namespace Ingress.Attendance
{
    public partial class AttendanceSheet
    {
        // The idle logoff time when the sheet was made; restored after each long load.
        private int gIdleTimeOut = MainWindow.IdleTimeOut;

        /// <summary>How a remark shows on the sheet: its background colour, its order, the data it must follow, its abbreviation.</summary>
        private class _remarkStyle
        {
            public string _datacolorconverted;
            public int sequence;
            public int preceedbyData1;
            public int preceedbyData2;
            public string abbr;
        }

        /// <summary>The style a remark (its text) keeps; null when it has none.</summary>
        private _remarkStyle _remarkStyleGet(string remark)
        {
            Dictionary<string, string> values = new Dictionary<string, string>();
            using (DataTable dt = AppLib.Data.Function.Remark_GetStyle(remark))
                foreach (DataRow row in dt.Rows)
                    values[row["RateName"].ToString()] = row["RateValue"].ToString();
            if (values.Count == 0) return null;
            string value;
            return new _remarkStyle
            {
                _datacolorconverted = values.TryGetValue("Color", out value) ? value : string.Empty,
                sequence = values.TryGetValue("Sequence", out value) ? clsCommon.ToInt(value) : 99,
                preceedbyData1 = values.TryGetValue("PreceedBy1", out value) ? clsCommon.ToInt(value) : 0,
                preceedbyData2 = values.TryGetValue("PreceedBy2", out value) ? clsCommon.ToInt(value) : 0,
                abbr = values.TryGetValue("Abbr", out value) ? value : remark
            };
        }

        /// <summary>
        /// A per-day value of the job sheet was typed (its column CODE_key): the row's value under
        /// the key takes it.
        /// </summary>
        private void RecalculateField(DataTable workSheet, int row, string key, string newValue, string oldValue)
        {
            if (workSheet.Columns.Contains(key)) workSheet.Rows[row][key] = newValue;
        }
    }
}
