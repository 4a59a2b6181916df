// Stand-in for Microsoft.Office.Interop.Excel.Workbooks: the open workbooks.
namespace Microsoft.Office.Interop.Excel
{
    public class Workbooks
    {
        public Workbook Add(object template) => new Workbook();

        public Workbook Open(object filename, object updateLinks, object readOnly, object format, object password,
            object writeResPassword, object ignoreReadOnlyRecommended, object origin, object delimiter, object editable,
            object notify, object converter, object addToMru, object local, object corruptLoad) => new Workbook();

        public void Close()
        {
        }
    }
}
