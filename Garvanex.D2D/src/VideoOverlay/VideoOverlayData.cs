/*
 * Scene data for the video overlay that holds VideoOverlayItem instances. It creates its UI
 * properties object lazily, bound to itself, clones through the copy constructor, and reports
 * Items as the full item list.
 */
namespace Garvanex.D2D.VideoOverlay
{
	using System.Collections.Generic;

	/// <remarks/>
	/// <seealso cref="Garvanex.D2D.SceneData"/>
	/// <seealso cref="Garvanex.D2D.IUiPropertiesProvider"/>
	public class VideoOverlayData : SceneData<VideoOverlayItem>, IUiPropertiesProvider
	{
		private VideoOverlayUiProperties _uiProperties;

		/// <remarks/>
		public VideoOverlayData()
		{
		}

		/// <remarks/>
		/// <param name="other"></param>
		protected VideoOverlayData(VideoOverlayData other) : base(other)
		{
		}

		/// <remarks/>
		/// <returns></returns>
		IUiProperties IUiPropertiesProvider.GetUiProperties()
		{
			// This is created on first request and reused afterwards. The copy constructor does
			// not copy it, so a clone builds its own, bound to the clone.
			return _uiProperties ?? (_uiProperties = new VideoOverlayUiProperties(this));
		}

		/// <remarks/>
		/// <returns></returns>
		public override object Clone()
		{
			return new VideoOverlayData(this);
		}

		/// <remarks/>
		/// <returns></returns>
		public override IEnumerable<VideoOverlayItem> GetAllItems()
		{
			return Items;
		}
	}
}
