/*
 * Stand-in for the Windows Phone 7 Silverlight controls, transforms and images that the app and
 * its XAML use. A TextBlock or Button is 12 points a letter wide and 30 high; an image has the
 * size its XAML gives it, or the room it gets. JPEG work goes to SkiaSharp.
 */
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Xml.Linq;
using System.Windows.Media;
using SkiaSharp;

namespace System.Windows.Controls
{
    public enum Orientation
    {
        Vertical,
        Horizontal
    }

    public class UIElementCollection : Collection<UIElement>
    {
        readonly FrameworkElement owner;

        internal UIElementCollection(FrameworkElement owner)
        {
            this.owner = owner;
        }

        protected override void InsertItem(int index, UIElement item)
        {
            item.Parent = owner;
            base.InsertItem(index, item);
        }
    }

    public class Panel : FrameworkElement
    {
        public Panel()
        {
            Children = new UIElementCollection(this);
        }

        public UIElementCollection Children { get; }

        public override IEnumerable<UIElement> VisualChildren()
        {
            return Children;
        }
    }

    /// <summary>
    /// The real Grid places children by its rows and columns; this one has none, so each child gets
    /// the whole grid and the children lie over each other.
    /// </summary>
    public class Grid : Panel
    {
    }

    /// <summary>Stacks its children down, or across when Horizontal.</summary>
    public class StackPanel : Panel
    {
        public Orientation Orientation { get; set; }

        protected override Size MeasureOverride(Size availableSize)
        {
            double along = 0, across = 0;
            bool down = Orientation == Orientation.Vertical;
            foreach (UIElement child in Children)
            {
                child.Measure(down ? new Size(availableSize.Width, double.PositiveInfinity) : new Size(double.PositiveInfinity, availableSize.Height));
                along += down ? child.DesiredSize.Height : child.DesiredSize.Width;
                across = Math.Max(across, down ? child.DesiredSize.Width : child.DesiredSize.Height);
            }
            return down ? new Size(across, along) : new Size(along, across);
        }

        protected override Size ArrangeOverride(Size finalSize)
        {
            double along = 0;
            foreach (UIElement child in Children)
            {
                if (Orientation == Orientation.Vertical)
                    child.Arrange(new Rect(new Point(0, along), new Size(finalSize.Width, child.DesiredSize.Height)));
                else
                    child.Arrange(new Rect(new Point(along, 0), new Size(child.DesiredSize.Width, finalSize.Height)));
                along += Orientation == Orientation.Vertical ? child.DesiredSize.Height : child.DesiredSize.Width;
            }
            return finalSize;
        }
    }

    public class TextBlock : FrameworkElement
    {
        public string Text { get; set; }

        protected override Size MeasureOverride(Size availableSize)
        {
            return Measure(availableSize, Text);
        }

        /// <summary>12 points a letter, at most the room there is, and 30 high.</summary>
        internal static Size Measure(Size availableSize, string text)
        {
            return new Size(Math.Min(availableSize.Width, 12 * (text ?? "").Length), 30);
        }
    }

    public class Button : FrameworkElement
    {
        public object Content { get; set; }
        public event RoutedEventHandler Click;

        protected override Size MeasureOverride(Size availableSize)
        {
            return TextBlock.Measure(availableSize, "" + Content);
        }

        public override void RaiseTap()
        {
            Click?.Invoke(this, new RoutedEventArgs());
        }
    }

    public class Image : FrameworkElement
    {
        public ImageSource Source { get; set; }

        /// <summary>
        /// A real Image measures to its source's pixel size; this one ignores Source and takes the
        /// room it is given, 0 along an infinite side, so in a vertical StackPanel an Image without
        /// Height is 0 high.
        /// </summary>
        protected override Size MeasureOverride(Size availableSize)
        {
            return new Size(double.IsInfinity(availableSize.Width) ? 0 : availableSize.Width,
                double.IsInfinity(availableSize.Height) ? 0 : availableSize.Height);
        }
    }

    /// <summary>XAML kept to be made anew, with the page whose methods its events call.</summary>
    public class FrameworkTemplate
    {
        internal XElement Xaml;
        internal object Component;

        public DependencyObject LoadContent()
        {
            return (DependencyObject)WindowsPhone.Xaml.Create(Xaml, Component);
        }
    }

    public class DataTemplate : FrameworkTemplate
    {
    }

    public class ItemsPanelTemplate : FrameworkTemplate
    {
    }

    /// <summary>Makes its ItemTemplate once per item of ItemsSource, inside its ItemsPanel.</summary>
    public class ItemsControl : FrameworkElement
    {
        Panel panel;

        public IEnumerable ItemsSource { get; set; }
        public DataTemplate ItemTemplate { get; set; }
        public ItemsPanelTemplate ItemsPanel { get; set; }

        public override IEnumerable<UIElement> VisualChildren()
        {
            return panel == null ? new UIElement[0] : new UIElement[] { panel };
        }

        internal override void Update()
        {
            if (panel == null)
            {
                panel = ItemsPanel == null ? new StackPanel() : (Panel)ItemsPanel.LoadContent();
                panel.Parent = this;
            }
            panel.Children.Clear();
            foreach (object item in ItemsSource ?? new object[0])
            {
                // A real ItemsControl shows an item's ToString when ItemTemplate is null; here a
                // null ItemTemplate throws.
                var element = (FrameworkElement)ItemTemplate.LoadContent();
                element.DataContext = item;
                panel.Children.Add(element);
            }
        }
    }
}

namespace System.Windows.Media
{
    public class Transform : DependencyObject
    {
    }

    public class ScaleTransform : Transform
    {
        public double ScaleX { get; set; } = 1;
        public double ScaleY { get; set; } = 1;
        public double CenterX { get; set; }
        public double CenterY { get; set; }
    }

    public class ImageSource : DependencyObject
    {
    }
}

namespace System.Windows.Media.Imaging
{
    public class BitmapSource : ImageSource
    {
    }

    public class BitmapImage : BitmapSource
    {
        public BitmapImage(Uri uriSource)
        {
            UriSource = uriSource;
        }

        public Uri UriSource { get; }
    }

    /// <summary>The decoded pixels of a picture in the app's folder.</summary>
    public class WriteableBitmap : BitmapSource
    {
        readonly SKBitmap bitmap;

        /// <summary>
        /// The real constructor takes pixels from any BitmapSource; this one casts to BitmapImage,
        /// so other sources throw, and decodes the file its UriSource names in the app's folder.
        /// </summary>
        public WriteableBitmap(BitmapSource source)
        {
            string path = Application.PathOf(((BitmapImage)source).UriSource.OriginalString);
            bitmap = File.Exists(path) ? SKBitmap.Decode(path) : null;
            if (bitmap == null)
                throw new FileNotFoundException("No picture at " + path);
        }

        public int PixelWidth => bitmap.Width;
        public int PixelHeight => bitmap.Height;

        public void SaveJpeg(Stream targetStream, int targetWidth, int targetHeight, int orientation, int quality)
        {
            using (SKBitmap sized = bitmap.Resize(new SKImageInfo(targetWidth, targetHeight), new SKSamplingOptions(SKFilterMode.Linear)))
            using (SKImage image = SKImage.FromBitmap(sized))
            using (SKData data = image.Encode(SKEncodedImageFormat.Jpeg, quality))
                data.SaveTo(targetStream);
        }
    }
}

namespace Phone.Controls
{
    /// <summary>A block of text that scrolls on a real phone.</summary>
    public class ScrollableTextBlock : System.Windows.Controls.TextBlock
    {
    }
}
