/*
 * Event data that gives handlers the render target and the shared factory cache for drawing.
 */
using System;
using SharpDX.Direct2D1;

namespace Garvanex.D2D2
{
    public class RenderEventArgs : EventArgs
    {
        public RenderEventArgs(RenderTarget renderTarget, Cache cache)
        {
            RenderTarget = renderTarget;
            Cache = cache;
        }

        public Cache Cache { get; }

        public RenderTarget RenderTarget { get; }
    }
}
