using System.Data;
using DevExpress.Xpf.Core;

namespace Ingress
{
    // Members that wTCMSMigrationWizard's pieces call and that no piece holds.
    public partial class wTCMSMigrationWizard : DXWindow
    {
        /// <summary>
        /// The rows read from a TCMS table with their texts turned from the source's code page
        /// (ConvertEncoding) into the text Ingress stores.
        /// </summary>
        private DataTable ConvertCARMASTtoINGRESSUser(DataTable dataTable, string dbfFileName)
        {
            foreach (DataRow row in dataTable.Rows)
                foreach (DataColumn column in dataTable.Columns)
                    if (column.DataType == typeof(string) && !column.ReadOnly && row[column] is string text && text.Length > 0)
                        row[column] = BytesToString(ConvertEncoding(StringToBytes(text)));
            return dataTable;
        }
    }
}
