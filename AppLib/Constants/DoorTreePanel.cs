namespace AppLib.Constants
{
    /// <summary>The columns of the selected doors of the door tree.</summary>
    public static class DoorTreePanel
    {
        public const string column_IsChecked = "IsChecked";
        public const string column_LockCode = "LockCode";
        public const string column_LockID = "LockID";
        public const string column_LockName = "LockName";
        public const string column_ParentName = "ParentName";
    }
}
