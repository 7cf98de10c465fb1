/*
 * Holds the Direct2D brushes and the text format used by the video wall renderers; OnInitialize
 * creates them against a render target and passes each one to Add.
 */
namespace Garvanex.D2D.VideoWall
{
	using SharpDX;
	using SharpDX.Direct2D1;
	using SharpDX.DirectWrite;

	public class VideoWallResources : Resources
	{
		/// <summary>
		/// Nullable back color, white by default; VideoWallRenderer clears the target with it
		/// before drawing.
		/// </summary>
		public Color4? BackColor = Color4.White;

		public Brush CellFrameBrush;

		public Brush DottedGridBrush;

		public Brush ItemTitleBrush;

		public TextFormat PlaceholderTitleTextFormat;

		public Brush ScreenBrush;

		public Brush SelectionFillBrush;

		public Brush SelectionFrameBrush;

		protected override void OnInitialize(RenderTarget renderTarget, SharpDX.DirectWrite.Factory directWriteFactory)
		{
			Add(DottedGridBrush = new SolidColorBrush(renderTarget, new Color4(0xFFCCCCCC)));

			Add(CellFrameBrush = new SolidColorBrush(renderTarget, new Color4(0xFF808080)));

			Add(ScreenBrush = new SolidColorBrush(
				renderTarget,
				new Color4(Color.White.ToRgba()),
				new BrushProperties { Opacity = 1 }));

			Add(SelectionFrameBrush = new SolidColorBrush(
				renderTarget,
				new Color4(0xFF795D1C),
				new BrushProperties { Opacity = 1 }));

			// Half opacity makes the selection fill translucent, while the frame brush stays
			// opaque.
			Add(SelectionFillBrush = new SolidColorBrush(
				renderTarget,
				new Color4(0xFFE1F1D9),
				new BrushProperties { Opacity = 0.5f }));

			Add(ItemTitleBrush = new SolidColorBrush(renderTarget, new Color4(0xFF808080)));

			// Size 20 Segoe UI, centered both horizontally and vertically, is what places screen
			// titles in the middle of their rectangles.
			Add(PlaceholderTitleTextFormat = new TextFormat(directWriteFactory, "Segoe UI", 20.0f)
			{
				TextAlignment = SharpDX.DirectWrite.TextAlignment.Center, ParagraphAlignment = ParagraphAlignment.Center,
			});
		}
	}
}
