// Stand-in for DevExpress WPF carousel: DevExpress.Xpf.Carousel.CarouselPanel, a panel of items with one
// active item (ActiveItemIndex) that MoveNext, MovePrev and MoveFirstPage step through. It shows the
// active item, filling the panel.
using System;
using System.Windows;
using System.Windows.Controls;

namespace DevExpress.Xpf.Carousel
{
    /// <summary>
    /// Coercion clamps ActiveItemIndex to 0..Children.Count-1, so MoveNext and MovePrev stop at the
    /// ends; unlike DevExpress, which spreads items along a path, only the active child gets space,
    /// filling the panel.
    /// </summary>
    public class CarouselPanel : Panel
    {
        public static readonly DependencyProperty ActiveItemIndexProperty = DependencyProperty.Register("ActiveItemIndex", typeof(int), typeof(CarouselPanel), new FrameworkPropertyMetadata(0, FrameworkPropertyMetadataOptions.AffectsArrange, null, (d, value) => ((CarouselPanel)d).CoerceActiveItemIndex((int)value)));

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

        protected override Size MeasureOverride(Size availableSize)
        {
            Size size = new Size();
            foreach (UIElement child in InternalChildren)
            {
                child.Measure(availableSize);
                size = new Size(Math.Max(size.Width, child.DesiredSize.Width), Math.Max(size.Height, child.DesiredSize.Height));
            }
            return size;
        }

        protected override Size ArrangeOverride(Size finalSize)
        {
            for (int i = 0; i < InternalChildren.Count; i++)
                InternalChildren[i].Arrange(i == ActiveItemIndex ? new Rect(finalSize) : new Rect());
            return finalSize;
        }
    }
}
