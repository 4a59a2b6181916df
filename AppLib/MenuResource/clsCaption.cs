namespace AppLib.MenuResource.lib
{
    /// <summary>Grid column captions.</summary>
    public static class clsCaption
    {
        /// <summary>A column header template that shows the caption.</summary>
        public static System.Windows.DataTemplate ColumnCaption(string caption)
        {
            return AppLib.ControlHelper.DataTemplate.SetDataTemplate(caption);
        }
    }
}
