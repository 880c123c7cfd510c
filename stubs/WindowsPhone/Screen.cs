/*
 * Stand-in for the phone's display: what the shown page draws, as lines of text. Messages, store
 * pages and saved pictures come first, then the page's class and orientation, then each shown
 * element with its place on the screen, then the app bar.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;

namespace WindowsPhone
{
    public static class Screen
    {
        static readonly List<string> notices = new List<string>();

        /// <summary>A line that the next drawing shows once.</summary>
        public static void Say(string text)
        {
            lock (notices)
                notices.Add(text);
        }

        public static string Draw(PhoneApplicationFrame frame)
        {
            var screen = new StringBuilder();
            lock (notices)
            {
                foreach (string notice in notices)
                    screen.AppendLine("! " + notice);
                notices.Clear();
            }
            PhoneApplicationPage page = frame.CurrentPage;
            frame.Layout();
            screen.AppendLine(page.GetType().Name + " (" + page.Orientation + ")");
            Draw(screen, page, new Point());
            foreach (ApplicationBarMenuItem item in BarItems(page))
                screen.AppendLine("  [" + item.Text + "]" + (item.IsEnabled ? "" : " disabled"));
            return screen.ToString();
        }

        /// <summary>The page's app bar buttons, then its menu items.</summary>
        public static IEnumerable<ApplicationBarMenuItem> BarItems(PhoneApplicationPage page)
        {
            if (page.ApplicationBar == null)
                return new ApplicationBarMenuItem[0];
            return page.ApplicationBar.Buttons.Cast<ApplicationBarMenuItem>().Concat(page.ApplicationBar.MenuItems.Cast<ApplicationBarMenuItem>());
        }

        /// <summary>The first shown element of that Name on the page, or null.</summary>
        public static UIElement Find(UIElement element, string name)
        {
            if (element.Visibility == Visibility.Collapsed)
                return null;
            if ((element as FrameworkElement)?.Name == name)
                return element;
            return element.VisualChildren().Select(child => Find(child, name)).FirstOrDefault(found => found != null);
        }

        static void Draw(StringBuilder screen, UIElement element, Point origin)
        {
            if (element.Visibility == Visibility.Collapsed)
                return;
            var at = new Point(origin.X + element.Position.X, origin.Y + element.Position.Y);
            string shown = null;
            if (element is TextBlock text)
                shown = element.GetType().Name + " \"" + text.Text + "\"";
            else if (element is Button button)
                shown = "Button \"" + button.Content + "\"";
            else if (element is Image image)
            {
                shown = "Image " + (image.Source as BitmapImage)?.UriSource;
                if (image.RenderTransform is ScaleTransform scale)
                    shown += $" scale {scale.ScaleX:0.##} centre {scale.CenterX:0.#},{scale.CenterY:0.#}";
            }
            if (shown != null)
                screen.AppendLine($"  {at.X},{at.Y} {shown}" + (string.IsNullOrEmpty(((FrameworkElement)element).Name) ? "" : " #" + ((FrameworkElement)element).Name));
            foreach (UIElement child in element.VisualChildren())
                Draw(screen, child, at);
        }
    }
}
