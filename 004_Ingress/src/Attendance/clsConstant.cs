namespace Ingress.Attendance
{
    /// <summary>Names the attendance screens share.</summary>
    public static class clsConstant
    {
        /// <summary>The trees whose state is saved on its own when SystemSettings.AutoSave is on.</summary>
        public enum AutoSaveTreeName
        {
            EmplView
        }
    }
}
