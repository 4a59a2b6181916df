// Stand-in for DevExpress WPF grid: DevExpress.Xpf.Grid.GridMenuEventArgs, the kind of context menu a
// view shows and the element it is shown for.
using System.Windows;

namespace DevExpress.Xpf.Grid
{
    public class GridMenuEventArgs : RoutedEventArgs
    {
        public GridMenuEventArgs(GridMenuType menuType, FrameworkElement targetElement)
        {
            MenuType = menuType;
            TargetElement = targetElement;
        }

        public GridMenuType MenuType { get; private set; }

        public FrameworkElement TargetElement { get; private set; }
    }
}
