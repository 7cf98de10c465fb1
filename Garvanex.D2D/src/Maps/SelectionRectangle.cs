using System;

namespace Garvanex.D2D.Maps
{
	public class SelectionRectangle : MapItem, ISceneItem
	{
		public SelectionRectangle()
		{
			// The item carries the selected status but cannot itself be picked.
			Status = ItemStatuses.Active | ItemStatuses.Selected;
			IsSelectable = false;
		}

		#region ISceneItem Members

		/// <summary>
		/// Determines whether this instance is drawable on the specified layer.
		/// </summary>
		/// <param name="layer">The layer.</param>
		public bool IsDrawableOnLayer(ILayer layer)
		{
			// Only the handles layer draws it, so it appears above items.
			return ((MapLayer)layer).LayerType == MapLayer.MapLayerType.Handles;
		}

		public override object Clone()
		{
			return MemberwiseClone();
		}

		/// <summary>
		/// Returns a shallow copy as the frame snapshot.
		/// </summary>
		public override ISceneItem Compute(ISceneData sceneData, TimeSpan renderTime)
		{
			return (ISceneItem)Clone();
		}

		#endregion
	}
}
