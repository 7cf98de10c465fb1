/*
 * Defines the control-panel map icon, which is selectable and titled by default and takes its icon
 * id from the ControlPanel image type. Compute yields a fresh copy for each render through the
 * copy constructor, and Clone gives a shallow member-wise copy. It is drawable only on the item,
 * handle and text layers.
 */
using System;
using Garvanex.Infrastructure;
using SharpDX;
using System.Windows;
using Point = System.Windows.Point;

namespace Garvanex.D2D.Maps
{
  public class ControlPanel : MapIconUiDataItem<ControlPanelUiData>, ISceneItem
  {
    public ControlPanel()
    {
      IsSelectable = true;
      IsTitleVisible = true;
      DefaultIconId = ImageHelpers.GetId(ImageType.ControlPanel);
    }

    public ControlPanel(ControlPanel other) : base(other)
    {
    }

    public bool IsDrawableOnLayer(ILayer layer)
    {
      // The cast throws InvalidCastException for any ILayer that is not a MapLayer.
      var enumLayer = (MapLayer)layer;
      switch (enumLayer.LayerType)
      {
        case MapLayer.MapLayerType.Items:
        case MapLayer.MapLayerType.Handles:
        case MapLayer.MapLayerType.Text:
          return true;
      }

      return false;
    }

    public override object Clone()
    {
      return MemberwiseClone();
    }

    public override ISceneItem Compute(ISceneData sceneData, TimeSpan renderTime)
    {
      return new ControlPanel(this);
    }

    protected override IUiProperties CreateUiProperties()
    {
      return new ControlPanelUiProperties(this);
    }
  }
}
