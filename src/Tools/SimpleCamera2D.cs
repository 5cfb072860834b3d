using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

namespace Tools
{
    /// <summary>
    /// A 2D camera looking at Position, which is shown at ScreenCenter, with zoom and rotation
    /// about that point. With Position at ScreenCenter, no zoom and no rotation the view is the
    /// identity.
    /// </summary>
    public class SimpleCamera2D
    {
        private const float PanSpeed = 4;
        private const float ZoomStep = 1.02f;
        private const float RotationSpeed = 0.02f;

        /// <summary>
        /// The world point shown at the screen centre.
        /// </summary>
        public Vector2 Position;
        /// <summary>
        /// The centre of the screen given to the constructor, in pixels.
        /// </summary>
        public Vector2 ScreenCenter { get; private set; }

        private float zoom = 1;
        private float rotation;

        /// <summary>
        /// The view works in the screen's own pixels; defaultResolution is not used.
        /// </summary>
        public SimpleCamera2D(Point2 screenSize, Point defaultResolution)
        {
            ScreenCenter = (Vector2)screenSize / 2;
        }

        /// <summary>
        /// Reads the keyboard once per call. move: the arrow keys pan by PanSpeed per call. zoom:
        /// PageUp zooms in and PageDown out, by ZoomStep per call. rotate: Insert and Delete turn
        /// the view by RotationSpeed per call. reset: Home puts Position back on ScreenCenter.
        /// </summary>
        public void UpdateControls(bool move, bool zoom, bool rotate, bool reset)
        {
            KeyboardState keys = Keyboard.GetState();
            if (move)
            {
                if (keys.IsKeyDown(Keys.Left)) Position.X -= PanSpeed;
                if (keys.IsKeyDown(Keys.Right)) Position.X += PanSpeed;
                if (keys.IsKeyDown(Keys.Up)) Position.Y -= PanSpeed;
                if (keys.IsKeyDown(Keys.Down)) Position.Y += PanSpeed;
            }
            if (zoom)
            {
                if (keys.IsKeyDown(Keys.PageUp)) this.zoom *= ZoomStep;
                if (keys.IsKeyDown(Keys.PageDown)) this.zoom /= ZoomStep;
            }
            if (rotate)
            {
                if (keys.IsKeyDown(Keys.Insert)) rotation += RotationSpeed;
                if (keys.IsKeyDown(Keys.Delete)) rotation -= RotationSpeed;
            }
            if (reset && keys.IsKeyDown(Keys.Home))
                Position = ScreenCenter;
        }

        /// <summary>
        /// Moves the looked-at point to the origin, rotates and zooms about it, then moves it to
        /// ScreenCenter. parallax scales how far the camera has moved from ScreenCenter: 1 follows
        /// Position fully, 0.5 moves a background layer half as far, and 0 keeps it in place.
        /// </summary>
        public Matrix GetView(float parallax)
        {
            Vector2 look = ScreenCenter + (Position - ScreenCenter) * parallax;
            return Matrix.CreateTranslation(new Vector3(-look, 0)) *
                Matrix.CreateRotationZ(rotation) *
                Matrix.CreateScale(zoom) *
                Matrix.CreateTranslation(new Vector3(ScreenCenter, 0));
        }
    }
}
