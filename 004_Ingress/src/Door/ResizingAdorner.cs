/*
 * Places four 8-pixel thumbs on the corners of the adorned element. Dragging a thumb changes the
 * element's Width and Height, never its position, and neither side can shrink below a lower limit.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;

namespace Ingress.Door
{
    /// <summary>Four corner handles on an element of the visual map that resize it when dragged.</summary>
    public class ResizingAdorner : Adorner
    {
        readonly Thumb topLeft, topRight, bottomLeft, bottomRight;
        readonly VisualCollection visualChildren;

        public ResizingAdorner(UIElement adornedElement) : base(adornedElement)
        {
            // The collection is created before the corners are built, because BuildCorner adds
            // each thumb to it.
            visualChildren = new VisualCollection(this);
            // The left and top corners negate the drag change. For example, dragging the top-left
            // thumb 10 pixels left gives a HorizontalChange of -10, so the width grows by 10.
            topLeft = BuildCorner(Cursors.SizeNWSE, (e, f) => Resize(f, -e.HorizontalChange, -e.VerticalChange));
            topRight = BuildCorner(Cursors.SizeNESW, (e, f) => Resize(f, e.HorizontalChange, -e.VerticalChange));
            bottomLeft = BuildCorner(Cursors.SizeNESW, (e, f) => Resize(f, -e.HorizontalChange, e.VerticalChange));
            bottomRight = BuildCorner(Cursors.SizeNWSE, (e, f) => Resize(f, e.HorizontalChange, e.VerticalChange));
        }

        Thumb BuildCorner(Cursor cursor, System.Action<DragDeltaEventArgs, FrameworkElement> drag)
        {
            Thumb thumb = new Thumb { Cursor = cursor, Width = 8, Height = 8, Opacity = 0.6, Background = Brushes.RoyalBlue };
            thumb.DragDelta += (s, e) =>
            {
                // Resizing happens only when the adorned element is a FrameworkElement. For any
                // other element, the drag does nothing.
                if (AdornedElement is FrameworkElement element)
                    drag(e, element);
            };
            visualChildren.Add(thumb);
            return thumb;
        }

        static void Resize(FrameworkElement element, double dx, double dy)
        {
            // An auto-sized Width (NaN) starts from ActualWidth. For example, an ActualWidth of
            // 100 with dx of -95 gives 5, which is raised to 8 when MinWidth is below 8.
            element.Width = System.Math.Max((double.IsNaN(element.Width) ? element.ActualWidth : element.Width) + dx, thumbMinimum(element));
            // Height is floored by the same MinWidth-based limit, not by MinHeight.
            element.Height = System.Math.Max((double.IsNaN(element.Height) ? element.ActualHeight : element.Height) + dy, thumbMinimum(element));
        }

        static double thumbMinimum(FrameworkElement element)
        {
            return System.Math.Max(element.MinWidth, 8);
        }

        protected override Size ArrangeOverride(Size finalSize)
        {
            double w = AdornedElement.RenderSize.Width, h = AdornedElement.RenderSize.Height;
            // Each thumb's 8-by-8 rectangle starts 4 pixels before its corner, which centers the
            // thumb on that corner.
            topLeft.Arrange(new Rect(-4, -4, 8, 8));
            topRight.Arrange(new Rect(w - 4, -4, 8, 8));
            bottomLeft.Arrange(new Rect(-4, h - 4, 8, 8));
            bottomRight.Arrange(new Rect(w - 4, h - 4, 8, 8));
            return finalSize;
        }

        /// <summary>
        /// These two overrides expose the four thumbs as the adorner's visual children, so WPF
        /// renders them and routes mouse input to them.
        /// </summary>
        protected override int VisualChildrenCount => visualChildren.Count;

        protected override Visual GetVisualChild(int index) => visualChildren[index];
    }
}
