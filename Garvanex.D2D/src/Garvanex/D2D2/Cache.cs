/*
 * Holds a Direct2D factory and a DirectWrite factory. Both are created in the constructor and
 * disposed together.
 */
using System;

namespace Garvanex.D2D2
{
    /// <summary>
    /// The Direct2D and DirectWrite factories a <see cref="SceneControl"/> renders with.
    /// </summary>
    public class Cache : IDisposable
    {
        public Cache()
        {
            Direct2D1Factory = new SharpDX.Direct2D1.Factory();
            DirectWriteFactory = new SharpDX.DirectWrite.Factory();
        }

        public SharpDX.Direct2D1.Factory Direct2D1Factory { get; }

        public SharpDX.DirectWrite.Factory DirectWriteFactory { get; }

        public void Dispose()
        {
            // The DirectWrite factory is disposed first, then the Direct2D factory.
            DirectWriteFactory.Dispose();
            Direct2D1Factory.Dispose();
        }
    }
}
