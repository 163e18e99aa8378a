using System;
using System.Windows;

namespace ixvevo.BRANEREX.UI.Controls
{
    /// <summary>
    /// Touch-scrolled panel that lays its children out left to right in rows, starting a new row
    /// where the next child doesn't fit, and scrolls the rows vertically as the stack panel does.
    /// </summary>
    public class DirectManipulationWrapPanel : DirectManipulationStackPanel
    {
        protected override Size MeasureOverride(Size availableSize)
        {
            double width = 0;
            double x = 0;
            double rowHeight = 0;
            _extent = 0;

            foreach (UIElement element in InternalChildren)
            {
                element.Measure(new Size(availableSize.Width, double.PositiveInfinity));
                if (x > 0 && x + element.DesiredSize.Width > availableSize.Width)
                {
                    _extent += rowHeight;
                    x = rowHeight = 0;
                }
                x += element.DesiredSize.Width;
                rowHeight = Math.Max(rowHeight, element.DesiredSize.Height);
                width = Math.Max(width, x);
            }
            _extent += rowHeight;

            return new Size(double.IsInfinity(availableSize.Width) ? width : availableSize.Width,
                double.IsInfinity(availableSize.Height) ? _extent : availableSize.Height);
        }

        protected override Size ArrangeOverride(Size finalSize)
        {
            // The stack panel's arrange keeps the offset in range; the rows are then placed below
            // the top it scrolled to.
            base.ArrangeOverride(finalSize);
            double top = -Offset;
            double x = 0;
            double rowHeight = 0;

            foreach (UIElement element in InternalChildren)
            {
                if (x > 0 && x + element.DesiredSize.Width > finalSize.Width)
                {
                    top += rowHeight;
                    x = rowHeight = 0;
                }
                element.Arrange(new Rect(x, top, element.DesiredSize.Width, element.DesiredSize.Height));
                x += element.DesiredSize.Width;
                rowHeight = Math.Max(rowHeight, element.DesiredSize.Height);
            }
            return finalSize;
        }
    }
}
