// Stand-in for DevExpress WPF carousel: DevExpress.Xpf.Carousel.CarouselPanel, a panel of items with one
// active item (ActiveItemIndex) that MoveNext, MovePrev and MoveFirstPage step through.
using System;
using System.Windows;
using System.Windows.Controls;

namespace DevExpress.Xpf.Carousel
{
    public class CarouselPanel : Panel
    {
        public static readonly DependencyProperty ActiveItemIndexProperty = DependencyProperty.Register("ActiveItemIndex", typeof(int), typeof(CarouselPanel), new PropertyMetadata(0, null, (d, value) => ((CarouselPanel)d).CoerceActiveItemIndex((int)value)));

        public int ActiveItemIndex
        {
            get { return (int)GetValue(ActiveItemIndexProperty); }
            set { SetValue(ActiveItemIndexProperty, value); }
        }

        // Keeps the index on an existing item.
        protected virtual int CoerceActiveItemIndex(int baseValue)
        {
            return Math.Max(0, Math.Min(baseValue, Children.Count - 1));
        }

        public void MoveNext()
        {
            ActiveItemIndex = ActiveItemIndex + 1;
        }

        public void MovePrev()
        {
            ActiveItemIndex = ActiveItemIndex - 1;
        }

        public void MoveFirstPage()
        {
            ActiveItemIndex = 0;
        }
    }
}
