using System.Windows;

namespace AppLib.viewmodel
{
    /// <summary>The state of an export to the server that a progress window shows: whether the user cancelled it.</summary>
    public class ExportToServerModel : FrameworkContentElement
    {
        public static readonly DependencyProperty IsCancelProperty =
            DependencyProperty.Register("IsCancel", typeof(bool), typeof(ExportToServerModel), new PropertyMetadata(false));

        public bool IsCancel
        {
            get { return (bool)GetValue(IsCancelProperty); }
            set { SetValue(IsCancelProperty, value); }
        }
    }
}
