/*
 * Keeps the device group table name and its four column names as string constants, nested so
 * callers write DeviceGroup.Column.Name.
 */
namespace AppLib.Data.Obj
{
    /// <summary>The device group table and its columns.</summary>
    public static class DeviceGroup
    {
        public const string Table = "devicegroup";

        public static class Column
        {
            public const string ID = "ID";
            public const string Name = "Name";
            public const string ParentID = "ParentID";
            public const string FullName = "FullName";
        }
    }
}
