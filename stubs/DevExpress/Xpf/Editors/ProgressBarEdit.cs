// Stand-in for DevExpress WPF (DevExpress.Xpf.Editors.ProgressBarEdit): a progress editor.
using System.Windows;

namespace DevExpress.Xpf.Editors
{
    public class ProgressBarEdit : RangeBaseEdit
    {
        public static readonly DependencyProperty StyleSettingsProperty = DependencyProperty.Register("StyleSettings", typeof(BaseEditStyleSettings), typeof(ProgressBarEdit));
        public static readonly DependencyProperty ContentDisplayModeProperty = DependencyProperty.Register("ContentDisplayMode", typeof(ContentDisplayMode), typeof(ProgressBarEdit));
        /// <summary>
        /// Nothing in this class reads it, unlike DevExpress, where true shows the value as a
        /// percentage of the range.
        /// </summary>
        public static readonly DependencyProperty IsPercentProperty = DependencyProperty.Register("IsPercent", typeof(bool), typeof(ProgressBarEdit));
        public static readonly DependencyProperty ShowTitleProperty = DependencyProperty.Register("ShowTitle", typeof(bool), typeof(ProgressBarEdit));

        static ProgressBarEdit()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(ProgressBarEdit), new FrameworkPropertyMetadata(typeof(ProgressBarEdit)));
        }

        public BaseEditStyleSettings StyleSettings { get { return (BaseEditStyleSettings)GetValue(StyleSettingsProperty); } set { SetValue(StyleSettingsProperty, value); } }
        public ContentDisplayMode ContentDisplayMode { get { return (ContentDisplayMode)GetValue(ContentDisplayModeProperty); } set { SetValue(ContentDisplayModeProperty, value); } }
        public bool IsPercent { get { return (bool)GetValue(IsPercentProperty); } set { SetValue(IsPercentProperty, value); } }
        public bool ShowTitle { get { return (bool)GetValue(ShowTitleProperty); } set { SetValue(ShowTitleProperty, value); } }
    }
}
