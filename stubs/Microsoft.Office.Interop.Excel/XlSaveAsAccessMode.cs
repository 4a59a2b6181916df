// Stand-in for Microsoft.Office.Interop.Excel.XlSaveAsAccessMode.
namespace Microsoft.Office.Interop.Excel
{
    /// <summary>
    /// Only xlNoChange is defined here; Excel's enum also has xlShared and xlExclusive.
    /// </summary>
    public enum XlSaveAsAccessMode
    {
        xlNoChange = 1
    }
}
