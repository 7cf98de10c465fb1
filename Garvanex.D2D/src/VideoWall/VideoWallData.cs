/*
 * Scene data for the video wall: the screen list plus a grid item and an optional selection item.
 * GetAllItems yields the grid first and the selection last, and the copy constructor clones both
 * extra items.
 */
namespace Garvanex.D2D.VideoWall
{
	using System.Collections.Generic;
	using System.Linq;
	using SharpDX;

	public class VideoWallData : SceneData<ISceneDataItem>
	{
		public VideoWallData()
		{
			// A new wall starts at one column by one row, and its grid item is built from this
			// data.
			GridSize = new Size2(1, 1);
			GridItem = new Grid(this);
		}

		public VideoWallData(VideoWallData other)
			: base(other)
		{
			GridSize = other.GridSize;
			if (other.SelectionSceneItem != null)
			{
				SelectionSceneItem = (SelectionScene)other.SelectionSceneItem.Clone();
			}

			if (other.GridItem != null)
			{
				GridItem = (Grid)other.GridItem.Clone();
			}
		}

		public Grid GridItem { get; set; }

		public Size2 GridSize { get; set; }

		public IEnumerable<Screen> Screens
		{
			get
			{
				return Items.OfType<Screen>();
			}
		}

		public SelectionScene SelectionSceneItem { get; set; }

		public override object Clone()
		{
			return new VideoWallData(this);
		}

		public override IEnumerable<ISceneDataItem> GetAllItems()
		{
			if (GridItem != null)
			{
				yield return GridItem;
			}

			foreach (var item in Items)
			{
				yield return item;
			}

			if (SelectionSceneItem != null)
			{
				yield return SelectionSceneItem;
			}
		}
	}
}
