// Stand-in for Microsoft.Office.Interop.Excel.XlSaveConflictResolution.
namespace Microsoft.Office.Interop.Excel
{
    /// <summary>
    /// Only xlUserResolution is defined here; Excel's enum also has xlLocalSessionChanges and
    /// xlOtherSessionChanges.
    /// </summary>
    public enum XlSaveConflictResolution
    {
        xlUserResolution = 1
    }
}
