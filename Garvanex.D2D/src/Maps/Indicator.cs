using System;
using System.Xml.Serialization;

namespace Garvanex.D2D.Maps
{
	/// <summary>
	/// Map indicator item.
	/// </summary>
	public class Indicator : MapIconUiDataItem<IndicatorUiData>, ISceneItem
	{
		/// <summary>
		/// Creates a new instance.
		/// </summary>
		public Indicator()
		{
			// New indicators show their title and state, can be selected, and fall back to the
			// overlay indicator icon.
			IsTitleVisible = true;
			IsSelectable = true;
			DefaultIconId = ImageHelpers.GetId(ImageType.MapOverlayIndicator);
			ShowState = true;
		}

		/// <summary>
		/// Copy constructor.
		/// </summary>
		/// <param name="other">Other.</param>
		public Indicator(Indicator other)
			: base(other)
		{
			ShowState = other.ShowState;
			// StateTitle is copied here, but only ShowState goes through WriteUiData and
			// ReadUiData.
			StateTitle= other.StateTitle;
		}

		/// <summary>
		/// Gets or sets a value indicating whether the alarm state is shown.
		/// </summary>
		public bool ShowState { get; set; }

		/// <summary>
		/// Gets or sets the state item.
		/// </summary>
		public string StateTitle { get; set; }

		/// <summary>
		/// Determines whether this instance is drawable on the specified layer.
		/// </summary>
		/// <param name="layer">The layer.</param>
		public bool IsDrawableOnLayer(ILayer layer)
		{
			var mapLayer = (MapLayer)layer;
			// Drawn on the Items, Text and Handles layers. Handles are drawn only while it is
			// active, selected or under the mouse.
			return ((mapLayer.LayerType == MapLayer.MapLayerType.Items) ||
				(mapLayer.LayerType == MapLayer.MapLayerType.Handles) ||
				(mapLayer.LayerType == MapLayer.MapLayerType.Text));
		}

		/// <summary>
		/// Shallow copy. Compute instead builds a new instance through the copy constructor.
		/// </summary>
		public override object Clone()
		{
			return MemberwiseClone();
		}

		public override ISceneItem Compute(ISceneData sceneData, TimeSpan renderTime)
		{
			return new Indicator(this);
		}

		/// <summary>
		/// Creates the UI properties.
		/// </summary>
		protected override IUiProperties CreateUiProperties()
		{
			return new IndicatorUiProperties(this);
		}

		/// <summary>
		/// Writes to UI data.
		/// </summary>
		/// <param name="uiData">The UI data.</param>
		/// <param name="scene">The scene data.</param>
		protected override void WriteUiData(IndicatorUiData uiData, MapData scene)
		{
			// Base fields are written first, then the indicator-specific flag.
			base.WriteUiData(uiData, scene);
			uiData.ShowState = ShowState;
		}

		/// <summary>
		/// Reads the UI data.
		/// </summary>
		/// <param name="uiData">The UI data.</param>
		/// <param name="scene">The scene data.</param>
		protected override void ReadUiData(IndicatorUiData uiData, MapData scene)
		{
			base.ReadUiData(uiData, scene);
			ShowState = uiData.ShowState;
		}
	}
}
