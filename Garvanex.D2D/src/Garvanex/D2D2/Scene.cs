using Garvanex.Infrastructure.Bindings;
using SharpDX;
using SharpDX.Direct2D1;

namespace Garvanex.D2D2
{
    /// <summary>
    /// A scene drawn by a <see cref="SceneControl"/>: it lays itself out for the control's client size and renders
    /// itself on the control's render target.
    /// </summary>
    public abstract class Scene
    {
        protected Scene()
        {
            PropertyChangedNotifier = new PropertyChangedNotifier(this);
        }

        public Color4 BackColor { get; set; } = Color.White;

        /// <summary>Size of the control's client area in pixels.</summary>
        public Size2 ClientSize { get; set; }

        public PropertyChangedNotifier PropertyChangedNotifier { get; }

        /// <summary>Size the scene needs.</summary>
        public Size2 Size { get; set; }

        /// <summary>Transformation from scene to client coordinates.</summary>
        public Matrix3x2 Transform { get; set; } = Matrix3x2.Identity;

        /// <summary>
        /// Gets the font size in pixels of a font of <paramref name="fontSize"/> points at the desktop's DPI.
        /// </summary>
        public float GetFontSizeDpi(float fontSize, Factory factory)
        {
            return fontSize*factory.DesktopDpi.Height/72f;
        }

        /// <summary>
        /// Gets the scene point of a client point.
        /// </summary>
        public Vector2 TransformClientPoint(Vector2 point)
        {
            var matrix = Transform;
            matrix.Invert();
            return Matrix3x2.TransformPoint(matrix, point);
        }

        internal void Render(RenderTarget renderTarget, Cache cache)
        {
            OnRender(renderTarget, cache);
        }

        protected virtual void OnRender(RenderTarget renderTarget, Cache cache)
        {
        }
    }
}
