/*
 * Video wall screen covering a block of grid cells, placed in scene coordinates by the same
 * scaling as a grid cell; it holds a title, a used flag and an index, and GetTitle builds the
 * label that gets drawn.
 */
namespace Garvanex.D2D.VideoWall
{
	using System.Windows;
	using SharpDX;

	public class Screen : SceneItem, IUiPropertiesProvider
	{
		public readonly Rectangle Cell;

		public Screen(Rectangle cell, VideoWallData sceneData)
		{
			Cell = cell;

			var heightDimension = sceneData.Size.Height / sceneData.GridSize.Height;
			var widthDimension = sceneData.Size.Width / sceneData.GridSize.Width;

			Rectangle = new Rect(
				widthDimension * Cell.Left,
				heightDimension * Cell.Top,
				widthDimension * Cell.Width,
				heightDimension * Cell.Height);

			Title = string.Empty;
		}

		public Screen(Screen other)
			: base(other)
		{
			Cell = other.Cell;
			Title = other.Title;
			IsUsed = other.IsUsed;
			Index = other.Index;
		}

		public int Index { get; set; }

		public bool IsUsed { get; set; }

		public object Tag { get; set; }

		public string Title { get; set; }

		IUiProperties IUiPropertiesProvider.GetUiProperties()
		{
			return new ScreenUiProperties(this);
		}

		public override object Clone()
		{
			return new Screen(this);
		}

		public override ISceneItem Compute(ISceneData sceneData, System.TimeSpan renderTime)
		{
			return new ScreenSceneItem(this);
		}

		/// <summary>
		/// An unused screen shows its plain title; a used one shows its index, prefixed to the
		/// title when there is one, e.g. Index 3 with Title "Lobby" gives "3 - Lobby", and with an
		/// empty title gives "3".
		/// </summary>
		public string GetTitle()
		{
			if (!IsUsed)
			{
				return Title;
			}

			if (!string.IsNullOrEmpty(Title))
			{
				return $"{Index} - {Title}";
			}

			return $"{Index}";
		}
	}
}
