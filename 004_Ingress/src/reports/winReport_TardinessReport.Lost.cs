using DevExpress.Xpf.Core;

namespace Ingress.reports
{
    // Members of winReport_TardinessReport that its code calls and whose piece is lost.
    public partial class winReport_TardinessReport : DXWindow
    {
        /// <summary>Shows the window's captions in the chosen language.</summary>
        private void LocalizationFramework()
        {
            UiHelper.UpdateElementLanguage(this);
        }
    }
}
