/*
 * Stand-in for the phone itself: launches the app on its default page, then takes what the user
 * does, one line at a time, and draws the screen after each (the inputs are in README.md).
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Xml.Linq;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input.Touch;
using WindowsPhone;

namespace Phone
{
    /// <summary>
    /// Drives the app from console lines: Start builds the App, raises Launching, opens the page
    /// that the manifest's DefaultTask names and returns the drawn screen. Main then feeds each
    /// line to Input, which takes the first word as the command and the rest as its argument, acts
    /// on the frame, app bar, touch panel or lifecycle, and redraws. Malformed input gets a "?"
    /// reply and the app runs on. Any other exception goes to the app's handler and sets Closed,
    /// ending the loop, as Back on the first page does.
    /// </summary>
    public class Device
    {
        const string Inputs = "tap NAME | bar TEXT | back | gesture NAME tap X Y | gesture NAME drag X1 Y1 X2 Y2 | rotate | wait N | deactivate | activate";

        public ArtLove.App App { get; private set; }
        public bool Closed { get; private set; }
        /// <summary>What the phone draws: the app's RootVisual, once its first page is ready.</summary>
        PhoneApplicationFrame Frame => (PhoneApplicationFrame)App.RootVisual;

        public string Start()
        {
            App = new ArtLove.App();
            PhoneApplicationService.Current.Launch();
            string manifest = Path.Combine(AppContext.BaseDirectory, "Properties", "WMAppManifest.xml");
            string page = XElement.Load(manifest).Descendants("DefaultTask").First().Attribute("NavigationPage").Value;
            App.RootFrame.Navigate(new Uri("/" + page, UriKind.Relative));
            return Screen.Draw(Frame);
        }

        public string Input(string line)
        {
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            string rest = words.Length < 2 ? "" : line.Trim().Substring(words[0].Length).Trim();
            try
            {
                switch (words.FirstOrDefault())
                {
                    case "tap":
                        Shown(rest).RaiseTap();
                        break;
                    case "bar":
                        var item = Screen.BarItems(Frame.CurrentPage).FirstOrDefault(i => i.Text == rest)
                            ?? throw new ArgumentException("the app bar has no " + rest);
                        if (!item.PerformClick())
                            return "refused: " + rest + " is disabled\n" + Screen.Draw(Frame);
                        break;
                    case "back":
                        if (!Frame.GoBack())
                            return Close();
                        break;
                    case "gesture":
                        Gesture(words);
                        break;
                    case "rotate":
                        Frame.Rotate();
                        break;
                    case "wait":
                        Thread.Sleep(int.Parse(words[1]) * 1000);
                        Deployment.Current.Dispatcher.Run();
                        break;
                    case "deactivate":
                        PhoneApplicationService.Current.Deactivate();
                        break;
                    case "activate":
                        PhoneApplicationService.Current.Activate();
                        break;
                    default:
                        throw new ArgumentException("inputs: " + Inputs);
                }
            }
            catch (Exception e) when (e is ArgumentException || e is FormatException || e is IndexOutOfRangeException)
            {
                return "? " + e.Message + " (" + line.Trim() + ")\n";
            }
            catch (Exception e)
            {
                App.RaiseUnhandledException(e);
                Closed = true;
                return "unhandled exception, the app closes: " + e + "\n";
            }
            return Screen.Draw(Frame);
        }

        public string Close()
        {
            PhoneApplicationService.Current.Close();
            Closed = true;
            return "app closed\n";
        }

        UIElement Shown(string name)
        {
            return Screen.Find(Frame.CurrentPage, name) ?? throw new ArgumentException("nothing named " + name + " is shown");
        }

        /// <summary>Queues the finger's samples, then lifts the finger from the element.</summary>
        void Gesture(string[] words)
        {
            UIElement element = Shown(words[1]);
            float[] at = words.Skip(3).Select(float.Parse).ToArray();
            var first = new Vector2(at[0], at[1]);
            if (words[2] == "tap")
                TouchPanel.Add(new GestureSample(GestureType.Tap, TimeSpan.Zero, first, new Vector2(), new Vector2(), new Vector2()));
            else if (words[2] == "drag")
            {
                var last = new Vector2(at[2], at[3]);
                TouchPanel.Add(new GestureSample(GestureType.FreeDrag, TimeSpan.Zero, first, new Vector2(), new Vector2(), new Vector2()));
                TouchPanel.Add(new GestureSample(GestureType.FreeDrag, TimeSpan.Zero, last, new Vector2(), last - first, new Vector2()));
                TouchPanel.Add(new GestureSample(GestureType.DragComplete, TimeSpan.Zero, new Vector2(), new Vector2(), new Vector2(), new Vector2()));
            }
            else
                throw new ArgumentException("a gesture is tap or drag");
            element.RaiseManipulationCompleted();
        }

        public static void Main()
        {
            var device = new Device();
            Console.Write(device.Start());
            string line;
            while (!device.Closed && (line = Console.ReadLine()) != null)
            {
                Console.WriteLine("> " + line);
                Console.Write(device.Input(line));
            }
            if (!device.Closed)
                Console.Write(device.Close());
        }
    }
}
