using System;
using System.IO;
using SharpDX.Direct2D1;
using SharpDX.WIC;
using Bitmap = SharpDX.Direct2D1.Bitmap;
using PixelFormat = SharpDX.WIC.PixelFormat;

namespace ViewPortRendering
{
    /// <summary>
    /// Turns raw native pointers into SharpDX wrappers so a Direct2D bitmap can be built from
    /// encoded image bytes.
    /// </summary>
    public static class D2D1Helper
    {
        /// <summary>
        /// Декодирует изображение (PNG, BMP, JPEG...) через WIC в растр Direct2D цели отрисовки.
        /// </summary>
        /// <returns>Указатель на ID2D1Bitmap; владение передаётся вызывающему.</returns>
        public static IntPtr CreateBitmap(IntPtr renderTarget, byte[] encodedImage)
        {
            var target = new RenderTarget(renderTarget);
            // If decoding throws, for example on empty or undecodable bytes, the finally block
            // still detaches the wrapper before the exception leaves.
            try
            {
                return CreateBitmap(target, encodedImage);
            }
            finally
            {
                // The wrapper did not add a reference: keep it from releasing the caller's target.
                target.NativePointer = IntPtr.Zero;
            }
        }

        /// <summary>
        /// Растр Direct2D из изображения, полученного с центрального сервера.
        /// </summary>
        public static IntPtr CreateBitmap(IntPtr renderTarget, CentralServer.BinaryData binaryData)
        {
            // A null binaryData throws here, before any decoding starts.
            return CreateBitmap(renderTarget, binaryData.Data);
        }

        private static IntPtr CreateBitmap(RenderTarget target, byte[] encodedImage)
        {
            // Every WIC object lives only for this call. Only the Direct2D bitmap outlives it.
            using (var factory = new ImagingFactory())
            using (var stream = new MemoryStream(encodedImage))
            using (var decoder = new BitmapDecoder(factory, stream, DecodeOptions.CacheOnLoad))
            using (var frame = decoder.GetFrame(0))
            using (var converter = new FormatConverter(factory))
            {
                // Converting to premultiplied 32-bit BGRA gives Direct2D one pixel layout,
                // whatever the source encoding was.
                converter.Initialize(frame, PixelFormat.Format32bppPBGRA);
                // The bitmap wrapper is not disposed, so its reference stays alive and passes to
                // the caller together with the pointer.
                return Bitmap.FromWicBitmap(target, converter).NativePointer;
            }
        }
    }
}
