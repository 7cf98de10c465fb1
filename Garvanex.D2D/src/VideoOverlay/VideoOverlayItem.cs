namespace Garvanex.D2D.VideoOverlay
{
	using System.Windows;

	/// <remarks/>
	/// <seealso cref="Garvanex.D2D.SceneItem"/>
	public abstract class VideoOverlayItem : SceneItem
	{
		/// <remarks/>
		protected VideoOverlayItem()
		{
			// New items start removable; the copy constructor keeps the source's flag instead.
			IsRemovable = true;
		}

		/// <remarks/>
		/// <param name="other"></param>
		protected VideoOverlayItem(VideoOverlayItem other) : base(other)
		{
			VideoOverlayItemType = other.VideoOverlayItemType;
			Title = other.Title;
			IconId = other.IconId;
			IsRemovable = other.IsRemovable;
		}

		/// <remarks/>
		public string IconId { get; set; }

		/// <remarks/>
		public bool IsRemovable { get; set; }

		/// <remarks/>
		public string Title { get; set; }

		/// <remarks/>
		public VideoOverlayItemType VideoOverlayItemType { get; protected set; }

		/// <remarks/>
		/// <param name="sceneData"></param>
		/// <param name="point"></param>
		/// <returns></returns>
		public virtual HandleType GetHandleTypeByPoint(ISceneData sceneData, Point point)
		{
			return HandleType.None;
		}

		/// <remarks/>
		/// <param name="sceneData"></param>
		/// <param name="point"></param>
		/// <returns></returns>
		public override bool HitTest(ISceneData sceneData, Point point)
		{
			Rect bounds = GetVisibleBounds(sceneData);
			// Grows the bounds by 1.5 on every side, so a 10 by 10 item hits within 13 by 13 and
			// clicks just past the edge still select it.
			bounds.Inflate(1.5, 1.5);

			return bounds.Contains(point);
		}

		/// <remarks/>
		/// <param name="sceneData"></param>
		/// <param name="handleType"></param>
		/// <param name="point"></param>
		public virtual void SetHandleLocation(ISceneData sceneData, HandleType handleType, Point point)
		{
		}
	}
}
