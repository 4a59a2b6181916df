/*
 * Gives the column names of the device search result under FieldName.DevMachine; the partial
 * FieldName also holds the user and department columns.
 */
namespace AppLib.Data
{
    /// <summary>Column names of the device search result.</summary>
    public static partial class FieldName
    {
        public static class DevMachine
        {
            public const string MachineID = "MachineID";
            public const string DeviceName = "DeviceName";
            public const string SerialNo = "SerialNo";
            public const string Model = "Model";
        }
    }
}
