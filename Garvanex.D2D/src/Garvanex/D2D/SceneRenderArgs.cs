using System.Windows;
using SharpDX.Direct2D1;

namespace Garvanex.D2D
{
    /// <summary>
    /// Параметры отрисовки сцены, передаваемые хостом рендереру.
    /// </summary>
    public class SceneRenderArgs
    {
        /// <summary>
        /// SceneControl fills the first four properties on every paint and leaves Bounds null.
        /// </summary>
        public RenderTarget RenderTarget { get; set; }

        public SharpDX.DirectWrite.Factory DirectWriteFactory { get; set; }

        public ISceneResources Resources { get; set; }

        public IScene Scene { get; set; }

        /// <summary>
        /// Область отрисовки части сцены; <c>null</c> — вся цель отрисовки.
        /// </summary>
        public Rect? Bounds { get; set; }
    }
}
