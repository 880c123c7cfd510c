/*
 * Stand-in for the parts of XNA that the phone app uses: a 2-D vector, the touch panel's queue of
 * gestures (the device fills it) and the phone's picture library (a folder beside the app).
 */
using System;
using System.Collections.Generic;
using System.IO;
using WindowsPhone;

namespace Microsoft.Xna.Framework
{
    public struct Vector2
    {
        public float X;
        public float Y;

        public Vector2(float x, float y)
        {
            X = x;
            Y = y;
        }

        public static Vector2 operator +(Vector2 a, Vector2 b) => new Vector2(a.X + b.X, a.Y + b.Y);
        public static Vector2 operator -(Vector2 a, Vector2 b) => new Vector2(a.X - b.X, a.Y - b.Y);
        public static Vector2 operator *(Vector2 a, float factor) => new Vector2(a.X * factor, a.Y * factor);
        public static Vector2 operator /(Vector2 a, float divider) => new Vector2(a.X / divider, a.Y / divider);

        public static float Distance(Vector2 a, Vector2 b)
        {
            return (float)Math.Sqrt((a.X - b.X) * (a.X - b.X) + (a.Y - b.Y) * (a.Y - b.Y));
        }
    }
}

namespace Microsoft.Xna.Framework.Input.Touch
{
    /// <summary>
    /// Only three of XNA's gesture types are defined here, with XNA's values; XNA's enum also has
    /// others, Pinch among them.
    /// </summary>
    [Flags]
    public enum GestureType
    {
        Tap = 1,
        FreeDrag = 32,
        DragComplete = 256
    }

    public struct GestureSample
    {
        /// <summary>
        /// The timestamp argument is dropped and there is no Timestamp property, unlike XNA's
        /// GestureSample, which keeps it.
        /// </summary>
        public GestureSample(GestureType gestureType, TimeSpan timestamp, Vector2 position, Vector2 position2, Vector2 delta, Vector2 delta2)
        {
            GestureType = gestureType;
            Position = position;
            Position2 = position2;
            Delta = delta;
            Delta2 = delta2;
        }

        public GestureType GestureType { get; }
        public Vector2 Position { get; }
        public Vector2 Position2 { get; }
        public Vector2 Delta { get; }
        public Vector2 Delta2 { get; }
    }

    public static class TouchPanel
    {
        static readonly Queue<GestureSample> samples = new Queue<GestureSample>();

        public static GestureType EnabledGestures { get; set; }
        public static bool IsGestureAvailable => samples.Count > 0;

        public static GestureSample ReadGesture()
        {
            return samples.Dequeue();
        }

        /// <summary>Device: a finger's gesture, kept only when its type is enabled.</summary>
        public static void Add(GestureSample sample)
        {
            if ((EnabledGestures & sample.GestureType) != 0)
                samples.Enqueue(sample);
        }
    }
}

namespace Microsoft.Xna.Framework.Media
{
    /// <summary>The phone's pictures: the folder Pictures beside the app.</summary>
    public class MediaLibrary : IDisposable
    {
        public void SavePicture(string name, byte[] source)
        {
            string path = Path.Combine(AppContext.BaseDirectory, "Pictures", name.TrimStart('/'));
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllBytes(path, source);
            Screen.Say("picture library: saved " + path);
        }

        public void Dispose()
        {
        }
    }
}
