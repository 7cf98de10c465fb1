/*
 * Creates the Direct2D brushes and the DirectWrite text format used by the exclusion-grid
 * renderers, registering each with Add once a render target exists.
 */
using SharpDX;
using SharpDX.Direct2D1;
using SharpDX.DirectWrite;
using Brush = SharpDX.Direct2D1.Brush;

namespace Garvanex.D2D.ExclusionGrid
{
    public class ExclusionGridResources : Resources
    {
        public Brush CellFrameBrush;
        /// <summary>
        /// Not created in OnInitialize; defaults to white.
        /// </summary>
        public Color4? BackColor = Color4.White;
        public Brush DottedGridBrush;
        public Brush ExculdedGridCellBrush;
        public Brush ItemTitleBrush;
        public TextFormat PlaceholderTitleTextFormat;
        public Brush SelectedExcludedGridCellBrush;
        public Brush SelectedIncludedGridCellBrush;
        public Brush SelectionFrameBrush;

        protected override void OnInitialize(RenderTarget renderTarget, SharpDX.DirectWrite.Factory directWriteFactory)
        {
            Add(DottedGridBrush = new SolidColorBrush(renderTarget, new Color4(4291611852)));
            Add(CellFrameBrush = new SolidColorBrush(renderTarget, new Color4(4286611584)));
            // The three cell fills share one color and differ only in opacity: 0.75 for committed
            // exclusions, 0.5 for cells pending exclusion and 0.25 for excluded cells pending
            // re-inclusion.
            Add(ExculdedGridCellBrush = new SolidColorBrush(renderTarget, new Color4(4292997593), new BrushProperties
            {
                Opacity = 0.75f
            }));
            Add(SelectedIncludedGridCellBrush = new SolidColorBrush(renderTarget, new Color4(4292997593), new BrushProperties
            {
                Opacity = 0.25f
            }));
            Add(SelectedExcludedGridCellBrush = new SolidColorBrush(renderTarget, new Color4(4292997593), new BrushProperties
            {
                Opacity = 0.5f
            }));
            Add(SelectionFrameBrush = new SolidColorBrush(renderTarget, new Color4(4286143772), new BrushProperties
            {
                Opacity = 1.0f
            }));

            Add(ItemTitleBrush = new SolidColorBrush(renderTarget, new Color4(4286611584)));

            // Segoe UI at size 20, centered both horizontally and vertically in its layout box.
            Add(PlaceholderTitleTextFormat = new TextFormat(directWriteFactory, "Segoe UI", FontWeight.Normal, FontStyle.Normal, 20)
            {
                TextAlignment = TextAlignment.Center,
                ParagraphAlignment = ParagraphAlignment.Center
            });
        }
    }
}
