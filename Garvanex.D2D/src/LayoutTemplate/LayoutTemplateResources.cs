/*
 * Creates the brushes and the text format used by the layout template renderers once a render
 * target exists, and passes each one to Add as it is created. The fields stay null until
 * OnInitialize has run.
 */
using System;
using SharpDX;
using SharpDX.Direct2D1;
using SharpDX.DirectWrite;

namespace Garvanex.D2D.LayoutTemplate
{
    public class LayoutTemplateResources: Resources
    {
        /// <summary>
        /// Used by LayoutTemplateRenderer to clear the target before any layer is drawn.
        /// </summary>
        public System.Nullable <Color4> BackColor = Color4.White;
        public Brush CellFrameBrush;
        /// <summary>
        /// GridRenderer draws the dashed grid lines with this brush and the grid frame with
        /// CellFrameBrush.
        /// </summary>
        public Brush DottedGridBrush;
        public Brush ItemTitleBrush;
        public TextFormat PlaceholderTitleTextFormat;
        public Brush SelectionFillBrush;
        public Brush SelectionFrameBrush;
        public Brush ViewportBrush;

        protected override void OnInitialize(RenderTarget renderTarget, SharpDX.DirectWrite.Factory directWriteFactory)
        {
            Add(DottedGridBrush = new SolidColorBrush(renderTarget, new Color4(4291611852)));
            Add(CellFrameBrush = new SolidColorBrush(renderTarget, new Color4(4286611584)));
            Add(ViewportBrush = new SolidColorBrush(renderTarget, new Color4(SharpDX.Color.White.ToRgba()), new BrushProperties { Opacity = 1.0f }));
            Add(SelectionFrameBrush = new SolidColorBrush(renderTarget, new Color4(4286143772), new BrushProperties { Opacity = 1.0f }));
            // Half opacity lets the grid under a selection show through, while the selection frame
            // brush is fully opaque.
            Add(SelectionFillBrush = new SolidColorBrush(renderTarget, new Color4(4292997593), new BrushProperties { Opacity = 0.5f } ));
            Add(ItemTitleBrush = new SolidColorBrush(renderTarget, new Color4(4286611584)));
           // A 20-point font, centred both horizontally and vertically within its layout box.
           Add(PlaceholderTitleTextFormat = new TextFormat(directWriteFactory, "Segoe UI", FontWeight.Normal,
                FontStyle.Normal, 20.0f)
            {
                TextAlignment = TextAlignment.Center,
                ParagraphAlignment = ParagraphAlignment.Center
            });
        }
    }
}
