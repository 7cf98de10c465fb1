/*
 * Renders control panels layer by layer using only the base renderer's default icon, handle and
 * title helpers, after casting each scene item to ControlPanel. Layer types not listed draw
 * nothing.
 */
using SharpDX.Direct2D1;
using Garvanex.Infrastructure;
using SharpDX;
using System.Windows;
using System.Windows.Media;
using Matrix = System.Windows.Media.Matrix;

namespace Garvanex.D2D.Maps
{
  public class ControlPanelRenderer : MapIconItemRenderer
  {
    public ControlPanelRenderer(MapRenderer mapRenderer) : base(mapRenderer)
    {
    }

    protected override void OnRender(RenderTarget renderTarget, MapResources resources, IScene scene,
      MapIconItem sceneItem, MapLayer enumLayer, Matrix itemMatrix)
    {
      switch (enumLayer.LayerType)
      {
        case MapLayer.MapLayerType.Items:
          DrawItem(renderTarget, scene, (ControlPanel)sceneItem, resources, itemMatrix);
          break;
        case MapLayer.MapLayerType.Handles:
          DrawHandles(renderTarget, scene, (ControlPanel)sceneItem, resources, itemMatrix);
          break;
        case MapLayer.MapLayerType.Text:
          DrawDefaultTitle(renderTarget, scene, (ControlPanel)sceneItem, resources, itemMatrix);
          break;
      }
    }

    private void DrawHandles(RenderTarget renderTarget, IScene scene, ControlPanel item, MapResources resources, Matrix itemMatrix)
    {
      // Unlike the access-control renderer, this draws handles without first checking
      // HasAnyHandle.
      DrawItemHandle(renderTarget, scene, item, resources, itemMatrix);
    }

    private void DrawItem(RenderTarget renderTarget, IScene scene, ControlPanel item, MapResources resources, Matrix itemMatrix)
    {
      // The icon and its color are left entirely to DrawDefaultIcon, and no connection status icon
      // is added.
      DrawDefaultIcon(renderTarget, scene, item, resources, itemMatrix);
    }
  }
}
