/*
 * Stand-in for the Windows Phone 7 SDK (Microsoft.Phone.*): pages and the frame that navigates
 * between them, the app bar, the app's lifecycle, the device's memory figures and the store. The
 * store answers that this app is a trial, always.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Windows;
using System.Windows.Navigation;
using System.Xml.Linq;
using Microsoft.Phone.Shell;
using WindowsPhone;

namespace Microsoft.Phone.Controls
{
    public enum PageOrientation
    {
        Portrait,
        PortraitUp,
        LandscapeLeft
    }

    public class OrientationChangedEventArgs : EventArgs
    {
    }

    public class PhoneApplicationPage : FrameworkElement
    {
        UIElement content;

        public UIElement Content
        {
            get { return content; }
            set { content = value; value.Parent = this; }
        }

        public ApplicationBar ApplicationBar { get; set; }
        public NavigationService NavigationService { get; internal set; }
        public NavigationContext NavigationContext { get; } = new NavigationContext();
        public PageOrientation Orientation { get; set; }

        public override IEnumerable<UIElement> VisualChildren()
        {
            return content == null ? new UIElement[0] : new[] { content };
        }

        protected internal virtual void OnNavigatedTo(NavigationEventArgs e)
        {
        }

        protected internal virtual void OnNavigatedFrom(NavigationEventArgs e)
        {
        }

        protected internal virtual void OnOrientationChanged(OrientationChangedEventArgs e)
        {
        }
    }

    /// <summary>
    /// Shows one page at a time on a 480 x 800 screen (800 x 480 turned) and keeps the pages before
    /// it for Back. "/X.xaml?k=v" makes a page of the class that X.xaml names.
    /// </summary>
    public class PhoneApplicationFrame : FrameworkElement
    {
        readonly List<PhoneApplicationPage> pages = new List<PhoneApplicationPage>();

        public PhoneApplicationPage CurrentPage => pages.Count == 0 ? null : pages[pages.Count - 1];
        public PageOrientation Orientation { get; private set; } = PageOrientation.PortraitUp;
        public event EventHandler<NavigationEventArgs> Navigated;
        public event EventHandler<NavigationFailedEventArgs> NavigationFailed;

        public bool Navigate(Uri source)
        {
            string[] parts = source.OriginalString.Split('?');
            Assembly app = Application.Current.GetType().Assembly;
            Type type = null;
            using (Stream xaml = app.GetManifestResourceStream(parts[0].TrimStart('/')))
                if (xaml != null)
                    type = app.GetType((string)XElement.Load(xaml).Attribute(XName.Get("Class", Xaml.X)));
            if (type == null)
            {
                NavigationFailed?.Invoke(this, new NavigationFailedEventArgs());
                return false;
            }
            var page = (PhoneApplicationPage)Activator.CreateInstance(type);
            page.NavigationService = new NavigationService(this);
            if (parts.Length > 1)
                foreach (string pair in parts[1].Split('&'))
                {
                    int equals = pair.IndexOf('=');
                    page.NavigationContext.QueryString[pair.Substring(0, equals)] = Uri.UnescapeDataString(pair.Substring(equals + 1));
                }
            CurrentPage?.OnNavigatedFrom(new NavigationEventArgs());
            pages.Add(page);
            Show();
            return true;
        }

        /// <summary>Device: Back. False on the first page, which closes the app.</summary>
        public bool GoBack()
        {
            if (pages.Count < 2)
                return false;
            CurrentPage.OnNavigatedFrom(new NavigationEventArgs());
            pages.RemoveAt(pages.Count - 1);
            Show();
            return true;
        }

        /// <summary>Device: the phone turns between portrait and landscape.</summary>
        public void Rotate()
        {
            Orientation = Orientation == PageOrientation.PortraitUp ? PageOrientation.LandscapeLeft : PageOrientation.PortraitUp;
            CurrentPage.Orientation = Orientation;
            CurrentPage.OnOrientationChanged(new OrientationChangedEventArgs());
        }

        /// <summary>Evaluates the page's bindings and lays it out on the screen.</summary>
        public void Layout()
        {
            var screen = Orientation == PageOrientation.PortraitUp ? new Size(480, 800) : new Size(800, 480);
            CurrentPage.Refresh();
            CurrentPage.Measure(screen);
            CurrentPage.Arrange(new Rect(new Point(), screen));
        }

        void Show()
        {
            var e = new NavigationEventArgs();
            CurrentPage.Orientation = Orientation;
            Layout();
            CurrentPage.OnNavigatedTo(e);
            Navigated?.Invoke(this, e);
            CurrentPage.RaiseLoaded();
        }
    }
}

namespace Microsoft.Phone.Shell
{
    public class ApplicationBar
    {
        public IList Buttons { get; } = new List<object>();
        public IList MenuItems { get; } = new List<object>();
    }

    public class ApplicationBarMenuItem
    {
        public string Text { get; set; }
        public bool IsEnabled { get; set; } = true;
        public event EventHandler Click;

        /// <summary>Device: a finger taps the item; refused (false) while it is disabled.</summary>
        public bool PerformClick()
        {
            if (IsEnabled)
                Click?.Invoke(this, EventArgs.Empty);
            return IsEnabled;
        }
    }

    public class ApplicationBarIconButton : ApplicationBarMenuItem
    {
        public Uri IconUri { get; set; }
    }

    public class LaunchingEventArgs : EventArgs
    {
    }

    public class ActivatedEventArgs : EventArgs
    {
    }

    public class DeactivatedEventArgs : EventArgs
    {
    }

    public class ClosingEventArgs : EventArgs
    {
    }

    /// <summary>The app's lifecycle; State lives as long as the phone keeps the app.</summary>
    public class PhoneApplicationService
    {
        public PhoneApplicationService()
        {
            Current = this;
        }

        public static PhoneApplicationService Current { get; private set; }
        public IDictionary<string, object> State { get; } = new Dictionary<string, object>();
        public event EventHandler<LaunchingEventArgs> Launching;
        public event EventHandler<ActivatedEventArgs> Activated;
        public event EventHandler<DeactivatedEventArgs> Deactivated;
        public event EventHandler<ClosingEventArgs> Closing;

        /// <summary>Device: the lifecycle's four steps.</summary>
        public void Launch() => Launching?.Invoke(this, new LaunchingEventArgs());
        public void Activate() => Activated?.Invoke(this, new ActivatedEventArgs());
        public void Deactivate() => Deactivated?.Invoke(this, new DeactivatedEventArgs());
        public void Close() => Closing?.Invoke(this, new ClosingEventArgs());
    }
}

namespace Microsoft.Phone.Info
{
    /// <summary>The memory figures of this process, in bytes.</summary>
    public static class DeviceExtendedProperties
    {
        public static object GetValue(string propertyName)
        {
            switch (propertyName)
            {
                case "DeviceTotalMemory": return GC.GetGCMemoryInfo().TotalAvailableMemoryBytes;
                case "ApplicationCurrentMemoryUsage": return Environment.WorkingSet;
                case "ApplicationPeakMemoryUsage": return Process.GetCurrentProcess().PeakWorkingSet64;
                default: throw new ArgumentOutOfRangeException(nameof(propertyName));
            }
        }
    }
}

namespace Microsoft.Phone.Tasks
{
    /// <summary>The store page of an app: the screen says which one opens.</summary>
    public class MarketplaceDetailTask
    {
        public string ContentIdentifier { get; set; }

        public void Show()
        {
            Screen.Say("store: the page of " + (ContentIdentifier ?? "this app") + " opens");
        }
    }
}

namespace Microsoft.Phone.Marketplace
{
    /// <summary>The store's licence: this app has not been bought here, so it is a trial.</summary>
    public class LicenseInformation
    {
        static bool trial = true;

        public bool IsTrial()
        {
            return trial;
        }
    }
}
