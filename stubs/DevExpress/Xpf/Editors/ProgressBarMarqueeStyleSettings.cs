// Stand-in for DevExpress WPF (DevExpress.Xpf.Editors.ProgressBarMarqueeStyleSettings): a progress bar that runs without a value.
namespace DevExpress.Xpf.Editors
{
    public class ProgressBarMarqueeStyleSettings : BaseEditStyleSettings
    {
    }
}
