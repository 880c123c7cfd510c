/*
 * Turns one two-finger pinch gesture sample into a scale factor and an offset for an object, so
 * that it grows or shrinks around the fingers. ApplyPinchZoom calls GetScaleFactor first and
 * passes its result into GetTranslationDelta, then updates the caller's position and scale through
 * ref parameters. Each sample's deltas are subtracted from its positions to recover where the
 * fingers were in the previous sample.
 */
using Microsoft.Xna.Framework;

namespace PinchZoom
{
    public static class PinchZoom
    {
        public static float GetScaleFactor(Vector2 position1, Vector2 position2, Vector2 delta1, Vector2 delta2)
        {
            // Each delta is the movement since the previous sample, so these are the finger
            // positions then.
            Vector2 previousPos1 = position1 - delta1;
            Vector2 previousPos2 = position2 - delta2;

            // Get the current distance and the distance from the last frame
            // together we can build the scale we need to change by
            float currentDist = Vector2.Distance(position1, position2);
            float oldDist = Vector2.Distance(previousPos1, previousPos2);

            // If either distance is zero, the code would divide by zero or make the object vanish,
            // so the scale stays unchanged.
            if (oldDist == 0 || currentDist == 0)
            {
                return 1.0f;
            }
            else
            {
                // Example: fingers 100 apart before and 150 apart now give 1.5.
                return currentDist / oldDist;
            }
        }

        // This method gets us the translation we need to apply to all
        // of our sprites because they should all be moved back (or away
        // from the midpoint)
        public static Vector2 GetTranslationDelta(Vector2 position1, Vector2 position2, Vector2 delta1, Vector2 delta2, 
                                                        Vector2 objectPos, float scaleFactor)
        {
            // This is the last frame's position, that is, where our fingers
            // were during the last frame. This is a little confusing because
            // we actually are working from the back towards the front.
            Vector2 previousPos1 = position1 - delta1;
            Vector2 previousPos2 = position2 - delta2;

            // The idea here is to pretend we're moving the sprite around in the last
            // frame to figure out where it would have been had we scaled it. This is so we
            // can figure out where it is in the current frame.
            Vector2 globPos1 = position1 + (objectPos - previousPos1) * scaleFactor;
            Vector2 globPos2 = position2 + (objectPos - previousPos2) * scaleFactor;

            // Simple midpoint using the two finger points
            Vector2 midPoint = (globPos1 + globPos2) / 2;

            // And then we translate every sprite from the midpoint
            // so they all get scaled outwards or inwards
            return midPoint - objectPos;
        }

        /// <summary>
        /// Выполнить Pinch Zoom
        /// </summary>
        public static void ApplyPinchZoom(Microsoft.Xna.Framework.Input.Touch.GestureSample gesture, ref Vector2 objectPos, ref float objectScale)
        {
            float scaleFactor = PinchZoom.GetScaleFactor(gesture.Position, gesture.Position2, gesture.Delta, gesture.Delta2);
            Vector2 trans = PinchZoom.GetTranslationDelta(gesture.Position, gesture.Position2, gesture.Delta, gesture.Delta2, objectPos, scaleFactor);

            // Scale multiplies, so repeated samples compound: 1.5 then 2 gives three times the
            // starting scale.
            objectScale = objectScale * scaleFactor;
            objectPos += trans;
        }
    }
}
