// Stand-in for DevExpress WPF (DevExpress.Xpf.Editors.QRCodeStyleSettings): a bar-code editor that shows a QR code.
namespace DevExpress.Xpf.Editors
{
    public class QRCodeStyleSettings : BaseEditStyleSettings
    {
    }
}
