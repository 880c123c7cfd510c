/*
 * Lays out children left to right in rows, starting a new row after every Columns children.
 * MeasureOverride sizes each child at its natural size and sums the rows. ArrangeOverride then
 * places children at those DesiredSize values using the same row grouping, so the two loops must
 * stay in step. Changing Columns invalidates measure, which runs both passes again.
 */
using System;
using System.Linq;
using System.Windows.Controls;
using System.Windows;

namespace PictureViewer
{
    public class MultiColumnsPanel : Panel
    {
        public static readonly DependencyProperty ColumnsProperty =
            DependencyProperty.Register("Columns", typeof(int), typeof(MultiColumnsPanel),
            new PropertyMetadata(new PropertyChangedCallback(OnColumnsChanged)));


        public MultiColumnsPanel()
        {
        }


        protected override Size MeasureOverride(Size availableSize)
        {
            Size panelDesiredSize = new Size();

            // index advances only inside the inner loop, so a row holds at least one child: Columns
            // of zero or less lays out one child a row.
            for (int index = 0; index < Children.Count; )
            {
                double lineAccumulatedWidth = 0;
                double lineDesiredHeight = 0;
                for (int position = 0; position < Math.Max(Columns, 1); position++)
                {
                    if (index >= Children.Count)
                        break;

                    UIElement child = Children[index];
                    if (child != null)
                    {
                        // Infinite space lets each child report its natural size, which
                        // ArrangeOverride later uses unchanged.
                        child.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));
                        lineAccumulatedWidth += child.DesiredSize.Width;
                        lineDesiredHeight = Math.Max(lineDesiredHeight, child.DesiredSize.Height);
                    }

                    // Advances even for a null child, so a null still takes up a column slot in
                    // its row.
                    index++;
                }

                // Panel width is the widest row and height the sum of row heights. With Columns 3
                // and five 100-wide children of heights 50, 80, 60, 70 and 40, the rows are 300x80
                // and 200x70, giving 300x150.
                panelDesiredSize.Width = Math.Max(lineAccumulatedWidth, panelDesiredSize.Width);
                panelDesiredSize.Height += lineDesiredHeight;
            }

            return panelDesiredSize;
        }


        protected override Size ArrangeOverride(Size finalSize)
        {
            Point arrangePosition = new Point();

            for (int index = 0; index < Children.Count; )
            {
                double lineDesiredHeight = 0;
                for (int position = 0; position < Math.Max(Columns, 1); position++)
                {
                    if (index >= Children.Count)
                        break;

                    UIElement child = Children[index];
                    if (child != null)
                    {
                        child.Arrange(new Rect(arrangePosition, child.DesiredSize));
                        arrangePosition.X += child.DesiredSize.Width;
                        lineDesiredHeight = Math.Max(lineDesiredHeight, child.DesiredSize.Height);
                    }

                    index++;
                }

                arrangePosition.X = 0;
                arrangePosition.Y += lineDesiredHeight;
            }

            // Returns the size offered rather than the content size, so the panel takes all the
            // space its parent gives.
            return finalSize;
        }


        public int Columns
        {
            get { return (int)GetValue(ColumnsProperty); }
            set { SetValue(ColumnsProperty, value); }
        }


        static void OnColumnsChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            MultiColumnsPanel panel = (MultiColumnsPanel)d;
            panel.OnColumnsChanged(e.OldValue, e.NewValue);
        }

        /// <summary>
        /// Virtual so a subclass can react to the new value; the base only requests a fresh measure
        /// pass.
        /// </summary>
        protected virtual void OnColumnsChanged(object oldValue, object newValue)
        {
            InvalidateMeasure();
        }
    }
}
