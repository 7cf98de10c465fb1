/*
 * Holds the Direct2D and DirectWrite resources for drawing the video overlay: brushes, a
 * cross-shaped handle geometry, an arrow geometry and two text formats. OnInitialize builds these
 * against a render target. Bitmaps are created lazily per icon id from the shared GDI image cache
 * and kept here. Every resource created is passed to the base class's Add.
 */
using System.Collections.Generic;
using Garvanex.D2D.Maps;
using Garvanex.Infrastructure;
using SharpDX;
using SharpDX.Direct2D1;
using SharpDX.DirectWrite;
using Bitmap = SharpDX.Direct2D1.Bitmap;
using Vector2 = SharpDX.Vector2;

namespace Garvanex.D2D.VideoOverlay
{
  public class VideoOverlayResources : Resources
  {
    public Geometry ArrowGeometry;

    public TextFormat ArrowTextFormat;

    public Brush ControlBrush;

    public Geometry CrossGeometry;

    public Brush FillBrush;

    public Brush HandleActiveBrush;

    public Brush HandleInactiveBrush;

    public TextFormat TitleTextFormat;

    private readonly IDictionary<string, Bitmap> _bitmaps = new Dictionary<string, Bitmap>();

    /// <summary>
    /// Returns the bitmap cached for id, or on first request converts the matching image from
    /// MapResources.GdiBitmapCache16. The dictionary lock makes the lookup, conversion and
    /// insertion one step for concurrent callers. If no image is found, bitmap stays null and that
    /// null is stored under the id, so later calls return it without checking the GDI cache again.
    /// </summary>
    public Bitmap GetBitmap(string id, RenderTarget renderTarget)
    {
      lock (_bitmaps)
      {
        if (_bitmaps.TryGetValue(id, out Bitmap bitmap))
        {
          return bitmap;
        }

        if (MapResources.GdiBitmapCache16.TryGetValue(id, out System.Drawing.Image image))
        {
          if (image != null)
          {
            // Locking the cached GDI image serialises this conversion with any other code that
            // locks the same image.
            lock (image)
            {
              bitmap = Helpers.LoadBitmapFromGdiBitmap(renderTarget, image);
            }
          }
        }

        Add(bitmap);
        _bitmaps[id] = bitmap;
        return bitmap;
      }
    }

    protected override void OnInitialize(RenderTarget renderTarget, SharpDX.DirectWrite.Factory directWriteFactory)
    {
      ControlBrush = new SolidColorBrush(renderTarget, new Color4(ColorBGRA.FromRgba(0xFFC4CBDBu).ToVector4()));
      Add(ControlBrush);
      FillBrush = new SolidColorBrush(renderTarget, new Color4(0, 0.678431392f, 1, 0.15f));
      Add(FillBrush);
      HandleActiveBrush = new SolidColorBrush(renderTarget, new Color4(1, 0, 0.5f, 0.8f));
      Add(HandleActiveBrush);
      HandleInactiveBrush = new SolidColorBrush(renderTarget,
        new Color4(ColorBGRA.FromRgba(0xFFC4CBDBu).ToColor3(), 0.8f));
      Add(HandleInactiveBrush);
      // The cross is centred on the origin, with arms reaching 5 units out and spanning -2 to 2
      // across. It is traced as one closed twelve-corner figure, so translating it to a point
      // centres it there.
      PathGeometry rectHandleGeometry = new PathGeometry(renderTarget.Factory);
      using (GeometrySink geometrySink = rectHandleGeometry.Open())
      {
        geometrySink.BeginFigure(new Vector2(-2, -2), FigureBegin.Filled);
        geometrySink.AddLine(new Vector2(-2, -5));
        geometrySink.AddLine(new Vector2(2, -5));
        geometrySink.AddLine(new Vector2(2, -2));
        geometrySink.AddLine(new Vector2(5, -2));
        geometrySink.AddLine(new Vector2(5, 2));
        geometrySink.AddLine(new Vector2(2, 2));
        geometrySink.AddLine(new Vector2(2, 5));
        geometrySink.AddLine(new Vector2(-2, 5));
        geometrySink.AddLine(new Vector2(-2, 2));
        geometrySink.AddLine(new Vector2(-5, 2));
        geometrySink.AddLine(new Vector2(-5, -2));
        geometrySink.AddLine(new Vector2(-2, -2));
        geometrySink.EndFigure(FigureEnd.Closed);
        geometrySink.Close();
      }

      CrossGeometry = rectHandleGeometry;
      Add(CrossGeometry);
      // The arrow points along +X: a shaft runs from x 0 to 10 with half-height 2, then a head
      // widens to half-height 7 at x 10 and closes at a tip at x 15.
      PathGeometry arrowGeometry = new PathGeometry(renderTarget.Factory);
      using (GeometrySink geometrySink = arrowGeometry.Open())
      {
        geometrySink.BeginFigure(new Vector2(0, 2), FigureBegin.Filled);
        geometrySink.AddLine(new Vector2(10, 2));
        geometrySink.AddLine(new Vector2(10, 7));
        geometrySink.AddLine(new Vector2(15, 0));
        geometrySink.AddLine(new Vector2(10, -7));
        geometrySink.AddLine(new Vector2(10, -2));
        geometrySink.AddLine(new Vector2(0, -2));
        geometrySink.EndFigure(FigureEnd.Closed);
        geometrySink.Close();
      }

      ArrowGeometry = arrowGeometry;
      Add(ArrowGeometry);
      // Both formats use the same font at size 12. Arrow labels are centred both ways, while
      // titles sit at the leading edge and near side of their layout box.
      ArrowTextFormat = new TextFormat(directWriteFactory, "Segoe UI",
          SharpDX.DirectWrite.FontWeight.Normal, SharpDX.DirectWrite.FontStyle.Normal, 12)
        { TextAlignment = SharpDX.DirectWrite.TextAlignment.Center, ParagraphAlignment = SharpDX.DirectWrite.ParagraphAlignment.Center };
      Add(ArrowTextFormat);
      TitleTextFormat = new TextFormat(directWriteFactory, "Segoe UI",
          SharpDX.DirectWrite.FontWeight.Normal, SharpDX.DirectWrite.FontStyle.Normal, 12)
        { TextAlignment = SharpDX.DirectWrite.TextAlignment.Leading, ParagraphAlignment = SharpDX.DirectWrite.ParagraphAlignment.Near };
      Add(TitleTextFormat);
    }
  }
}
