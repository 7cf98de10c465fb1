/*
 * Produces a Direct2D bitmap for a given render target on request.
 */
using System.Drawing;

namespace Garvanex.D2D
{
    public interface IBitmapSource
    {
        SharpDX.Direct2D1.Bitmap CreateBitmap(SharpDX.Direct2D1.RenderTarget renderTarget);
    }
}
