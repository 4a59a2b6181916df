// Stand-in for Microsoft.Office.Interop.Excel.Workbooks: the open workbooks.
namespace Microsoft.Office.Interop.Excel
{
    public class Workbooks
    {
        public Workbook Add(object template) => new Workbook();

        /// <summary>
        /// Gives an empty workbook whatever the file, unlike Excel, which opens it.
        /// </summary>
        public Workbook Open(object filename, object updateLinks = null, object readOnly = null, object format = null,
            object password = null, object writeResPassword = null, object ignoreReadOnlyRecommended = null,
            object origin = null, object delimiter = null, object editable = null, object notify = null,
            object converter = null, object addToMru = null, object local = null, object corruptLoad = null) => new Workbook();

        public void Close()
        {
        }
    }
}
