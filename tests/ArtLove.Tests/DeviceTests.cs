/*
 * Each test class instance builds its own Device and starts it in its constructor, so every xUnit
 * test begins on a newly launched app, and Run sends inputs in order, keeping only the last drawn
 * screen.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Phone;

namespace ArtLove.Tests
{
    /// <summary>Starts the app on the device stand-in and types at it, as a user does.</summary>
    public abstract class DeviceTests
    {
        protected const string Pictures = "/Data/Pictures/Renuar/";
        protected readonly Device Device = new Device();
        protected string Screen;

        protected DeviceTests()
        {
            Screen = Device.Start();
        }

        protected string Run(params string[] inputs)
        {
            foreach (string input in inputs)
                Screen = Device.Input(input);
            return Screen;
        }

        /// <summary>
        /// Walks the tree depth first: the element itself, then the whole subtree of each of its
        /// VisualChildren in turn.
        /// </summary>
        protected static IEnumerable<UIElement> Elements(UIElement element)
        {
            return new[] { element }.Concat(element.VisualChildren().SelectMany(Elements));
        }

        /// <summary>
        /// Counts matching lines of the drawn screen, not matches, so a line holding the text twice
        /// counts once.
        /// </summary>
        protected int Count(string text)
        {
            return Screen.Split('\n').Count(line => line.Contains(text));
        }
    }
}
