using AppLib.IngressLib;

namespace AppLib.lib
{
    /// <summary>Texts shared by the windows: the caption that leads a window's title.</summary>
    public static class Resource
    {
        public static string Header
        {
            get { return string.IsNullOrEmpty(SystemSettings.SoftwareName) ? string.Empty : SystemSettings.SoftwareName + " - "; }
        }
    }
}
