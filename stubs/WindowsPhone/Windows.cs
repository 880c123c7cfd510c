/*
 * Stand-in for the Windows Phone 7 Silverlight framework (System.Windows and its small neighbours):
 * only the types and members that the app and its XAML use. The app's folder holds its files, the
 * UI queue runs when the device says, and layout is plain: see README.md.
 */
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Xml.Linq;
using System.Windows.Media;
using System.Windows.Resources;
using System.Windows.Threading;
using WindowsPhone;

namespace System.Windows
{
    public class Application
    {
        public Application()
        {
            Current = this;
        }

        public static Application Current { get; private set; }
        public HostInfo Host { get; } = new HostInfo();
        public UIElement RootVisual { get; set; }
        /// <summary>
        /// The real Application starts and stops each IApplicationService in this list; here it is
        /// only a list, and PhoneApplicationService becomes Current by its own constructor.
        /// </summary>
        public IList ApplicationLifetimeObjects { get; } = new List<object>();
        public event EventHandler<ApplicationUnhandledExceptionEventArgs> UnhandledException;

        /// <summary>Device: an exception that no handler of the app caught.</summary>
        public void RaiseUnhandledException(Exception e)
        {
            UnhandledException?.Invoke(this, new ApplicationUnhandledExceptionEventArgs(e));
        }

        /// <summary>"Data/x" and "/Data/x" are files in the app's folder.</summary>
        public static string PathOf(string uri)
        {
            return Path.Combine(AppContext.BaseDirectory, uri.TrimStart('/'));
        }

        /// <summary>
        /// Unlike Silverlight, which also reads resources embedded in an assembly through
        /// "Assembly;component/" URIs, this reads only a file under the app's folder, found through
        /// PathOf, and gives null when there is none.
        /// </summary>
        public static StreamResourceInfo GetResourceStream(Uri uri)
        {
            string path = PathOf(uri.OriginalString);
            return File.Exists(path) ? new StreamResourceInfo(new MemoryStream(File.ReadAllBytes(path))) : null;
        }

        /// <summary>Applies "/Assembly;component/File.xaml", embedded in the component's assembly.</summary>
        public static void LoadComponent(object component, Uri uri)
        {
            string name = uri.OriginalString.Substring(uri.OriginalString.IndexOf(";component/") + 11);
            using (Stream xaml = component.GetType().Assembly.GetManifestResourceStream(name))
                Xaml.Load(component, XElement.Load(xaml));
        }

        public class HostInfo
        {
            public SettingsInfo Settings { get; } = new SettingsInfo();
        }

        public class SettingsInfo
        {
            /// <summary>
            /// This setting is only stored: no frame counters are drawn, unlike on the phone.
            /// </summary>
            public bool EnableFrameRateCounter { get; set; }
        }
    }

    public class ApplicationUnhandledExceptionEventArgs : EventArgs
    {
        public ApplicationUnhandledExceptionEventArgs(Exception e)
        {
            ExceptionObject = e;
        }

        public Exception ExceptionObject { get; }
    }

    public class Deployment
    {
        public static Deployment Current { get; } = new Deployment();
        public Dispatcher Dispatcher { get; } = new Dispatcher();
    }

    public class DependencyObject
    {
        readonly Dictionary<DependencyProperty, object> values = new Dictionary<DependencyProperty, object>();

        public object GetValue(DependencyProperty property)
        {
            return values.TryGetValue(property, out object value) ? value : property.DefaultValue;
        }

        public void SetValue(DependencyProperty property, object value)
        {
            object old = GetValue(property);
            values[property] = value;
            if (!Equals(old, value))
                property.Metadata?.Callback?.Invoke(this, new DependencyPropertyChangedEventArgs(old, value));
        }
    }

    public class DependencyProperty
    {
        internal PropertyMetadata Metadata;
        internal object DefaultValue;

        public static DependencyProperty Register(string name, Type propertyType, Type ownerType, PropertyMetadata metadata)
        {
            object value = metadata?.DefaultValue;
            if (value == null && propertyType.IsValueType)
                value = Activator.CreateInstance(propertyType);
            return new DependencyProperty { Metadata = metadata, DefaultValue = value };
        }
    }

    public class PropertyMetadata
    {
        internal object DefaultValue;
        internal PropertyChangedCallback Callback;

        public PropertyMetadata(object defaultValue)
        {
            DefaultValue = defaultValue;
        }

        public PropertyMetadata(PropertyChangedCallback callback)
        {
            Callback = callback;
        }
    }

    public delegate void PropertyChangedCallback(DependencyObject d, DependencyPropertyChangedEventArgs e);

    public class DependencyPropertyChangedEventArgs
    {
        public DependencyPropertyChangedEventArgs(object oldValue, object newValue)
        {
            OldValue = oldValue;
            NewValue = newValue;
        }

        public object OldValue { get; }
        public object NewValue { get; }
    }

    public class RoutedEventArgs : EventArgs
    {
    }

    public delegate void RoutedEventHandler(object sender, RoutedEventArgs e);

    public enum Visibility
    {
        Visible,
        Collapsed
    }

    public struct Point
    {
        public Point(double x, double y)
        {
            X = x;
            Y = y;
        }

        public double X { get; set; }
        public double Y { get; set; }
    }

    public struct Size
    {
        public Size(double width, double height)
        {
            Width = width;
            Height = height;
        }

        public double Width { get; set; }
        public double Height { get; set; }
    }

    public struct Rect
    {
        public Rect(Point location, Size size)
        {
            X = location.X;
            Y = location.Y;
            Width = size.Width;
            Height = size.Height;
        }

        public double X { get; }
        public double Y { get; }
        public double Width { get; }
        public double Height { get; }
    }

    public static class MessageBox
    {
        /// <summary>
        /// The real MessageBox.Show blocks with an OK dialog and returns a MessageBoxResult; this
        /// returns nothing at once and leaves a notice for the next Screen.Draw.
        /// </summary>
        public static void Show(string text)
        {
            Screen.Say("message: " + text);
        }
    }

    /// <summary>
    /// Layout: Measure gives DesiredSize from MeasureOverride (nothing when collapsed), Arrange puts
    /// the element at a place in its parent (Position) and sizes it with ArrangeOverride.
    /// </summary>
    public class UIElement : DependencyObject
    {
        internal FrameworkElement Parent;

        public Visibility Visibility { get; set; }
        public Transform RenderTransform { get; set; }
        public Size DesiredSize { get; private set; }
        /// <summary>Where the last Arrange put the element, in its parent.</summary>
        public Point Position { get; private set; }
        public double ActualWidth { get; private set; }
        public double ActualHeight { get; private set; }
        public event RoutedEventHandler Tap;
        public event EventHandler<Input.ManipulationCompletedEventArgs> ManipulationCompleted;

        public void Measure(Size availableSize)
        {
            DesiredSize = Visibility == Visibility.Collapsed ? new Size() : Own(MeasureOverride(Own(availableSize)));
        }

        public void Arrange(Rect finalRect)
        {
            Position = new Point(finalRect.X, finalRect.Y);
            Size size = ArrangeOverride(Own(new Size(finalRect.Width, finalRect.Height)));
            ActualWidth = size.Width;
            ActualHeight = size.Height;
        }

        /// <summary>The phone measures the page again each time it draws it.</summary>
        public void InvalidateMeasure()
        {
        }

        internal virtual Size Own(Size size)
        {
            return size;
        }

        /// <summary>By default children lie over each other.</summary>
        protected virtual Size MeasureOverride(Size availableSize)
        {
            var size = new Size();
            foreach (UIElement child in VisualChildren())
            {
                child.Measure(availableSize);
                size = new Size(Math.Max(size.Width, child.DesiredSize.Width), Math.Max(size.Height, child.DesiredSize.Height));
            }
            return size;
        }

        protected virtual Size ArrangeOverride(Size finalSize)
        {
            foreach (UIElement child in VisualChildren())
                child.Arrange(new Rect(new Point(), finalSize));
            return finalSize;
        }

        /// <summary>The elements drawn inside this one.</summary>
        public virtual IEnumerable<UIElement> VisualChildren()
        {
            return new UIElement[0];
        }

        /// <summary>Device: a finger taps the element.</summary>
        public virtual void RaiseTap()
        {
            Tap?.Invoke(this, new RoutedEventArgs());
        }

        /// <summary>Device: a finger leaves the element after a gesture.</summary>
        public void RaiseManipulationCompleted()
        {
            ManipulationCompleted?.Invoke(this, new Input.ManipulationCompletedEventArgs());
        }
    }

    /// <summary>
    /// An element with a name, a size of its own (Width, Height), an inherited DataContext and the
    /// XAML's bindings, which Refresh evaluates before each drawing.
    /// </summary>
    public class FrameworkElement : UIElement
    {
        object dataContext;
        internal readonly List<Action> Bindings = new List<Action>();
        internal readonly Dictionary<string, object> Names = new Dictionary<string, object>();

        public string Name { get; set; }
        public double Width { get; set; } = double.NaN;
        public double Height { get; set; } = double.NaN;
        public event RoutedEventHandler Loaded;

        public object DataContext
        {
            get { return dataContext ?? Parent?.DataContext; }
            set { dataContext = value; }
        }

        public object FindName(string name)
        {
            return Names.TryGetValue(name, out object found) ? found : null;
        }

        internal override Size Own(Size size)
        {
            return new Size(double.IsNaN(Width) ? size.Width : Width, double.IsNaN(Height) ? size.Height : Height);
        }

        internal void RaiseLoaded()
        {
            Loaded?.Invoke(this, new RoutedEventArgs());
        }

        internal void Refresh()
        {
            foreach (Action binding in Bindings)
                binding();
            Update();
            foreach (UIElement child in VisualChildren())
                (child as FrameworkElement)?.Refresh();
        }

        internal virtual void Update()
        {
        }
    }
}

namespace System.Windows.Threading
{
    /// <summary>The UI thread's queue: the device runs it.</summary>
    public class Dispatcher
    {
        readonly ConcurrentQueue<Action> queue = new ConcurrentQueue<Action>();

        /// <summary>
        /// The real dispatcher runs queued work by itself on the UI thread and returns a
        /// DispatcherOperation; here the action returns nothing and waits until Run is called, as
        /// the device does on wait.
        /// </summary>
        public void BeginInvoke(Action action)
        {
            queue.Enqueue(action);
        }

        /// <summary>Device: runs the work queued so far.</summary>
        public void Run()
        {
            while (queue.TryDequeue(out Action action))
                action();
        }
    }
}

namespace System.Windows.Resources
{
    public class StreamResourceInfo
    {
        public StreamResourceInfo(Stream stream)
        {
            Stream = stream;
        }

        public Stream Stream { get; }
    }
}

namespace System.Windows.Data
{
    public interface IValueConverter
    {
        object Convert(object value, Type targetType, object parameter, Globalization.CultureInfo culture);
        object ConvertBack(object value, Type targetType, object parameter, Globalization.CultureInfo culture);
    }
}

namespace System.Windows.Input
{
    public class ManipulationCompletedEventArgs : RoutedEventArgs
    {
    }
}

namespace System.Windows.Navigation
{
    public class NavigationService
    {
        readonly Microsoft.Phone.Controls.PhoneApplicationFrame frame;

        internal NavigationService(Microsoft.Phone.Controls.PhoneApplicationFrame frame)
        {
            this.frame = frame;
        }

        public bool Navigate(Uri source)
        {
            return frame.Navigate(source);
        }
    }

    public class NavigationContext
    {
        public IDictionary<string, string> QueryString { get; } = new Dictionary<string, string>();
    }

    public class NavigationEventArgs : EventArgs
    {
    }

    public class NavigationFailedEventArgs : EventArgs
    {
    }
}

namespace System.IO.IsolatedStorage
{
    /// <summary>The app's settings, kept while the app runs.</summary>
    public sealed class IsolatedStorageSettings : Dictionary<string, object>
    {
        /// <summary>
        /// Unlike the real settings, which Save writes to isolated storage and the next launch
        /// reads back, this is a plain dictionary with no Save, empty at each start.
        /// </summary>
        public static IsolatedStorageSettings ApplicationSettings { get; } = new IsolatedStorageSettings();
    }
}
