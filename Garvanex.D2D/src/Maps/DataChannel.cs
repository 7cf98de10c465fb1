using System;

namespace Garvanex.D2D.Maps
{
	/// <summary>
	/// Laser Mapping data channel item.
	/// </summary>
	public class DataChannel : MapIconUiDataItem<DataChannelUiData>, ISceneItem
	{

		/// <summary>
		/// Creates a new instance.
		/// </summary>
		public DataChannel()
		{
			IsSelectable = true;
			IsTitleVisible = true;
			// The icon defaults to the data-channel image.
			DefaultIconId = ImageHelpers.GetId(ImageType.CurlDataChannel);
		}

		/// <summary>
		/// Clone constructor.
		/// </summary>
		/// <param name="other">Other.</param>
		public DataChannel(DataChannel other)
			: base(other)
		{
		}

		#region ISceneItem Members

		/// <summary>
		/// Determines whether this instance is drawable on the specified layer.
		/// </summary>
		/// <param name="layer">The layer.</param>
		public bool IsDrawableOnLayer(ILayer layer)
		{
			// The cast throws InvalidCastException if the layer is not a MapLayer.
			var mapLayer = (MapLayer)layer;
			return ((mapLayer.LayerType == MapLayer.MapLayerType.Items) ||
				(mapLayer.LayerType == MapLayer.MapLayerType.Handles) ||
				(mapLayer.LayerType == MapLayer.MapLayerType.Text));
		}

		/// <summary>
		/// Shallow copy: reference-type fields are shared with the source instance.
		/// </summary>
		public override object Clone()
		{
			return MemberwiseClone();
		}

		/// <summary>
		/// Each frame gets its own copy built by the clone constructor, so later edits to this item
		/// do not change an already computed scene.
		/// </summary>
		public override ISceneItem Compute(ISceneData sceneData, TimeSpan renderTime)
		{
			return new DataChannel(this);
		}

		/// <summary>
		/// Creates the UI properties.
		/// </summary>
		protected override IUiProperties CreateUiProperties()
		{
			return new DataChannelUiProperties(this);
		}

		#endregion
	}
}
