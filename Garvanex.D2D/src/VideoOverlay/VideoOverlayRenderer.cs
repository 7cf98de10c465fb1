/*
 * VideoOverlayRenderer draws a scene's items through per-type renderers found by each item's exact
 * runtime type, so a subclass needs its own entry. The constructor creates one layer per
 * VideoOverlayLayerType value. For each layer, every visible item that accepts that layer is
 * passed to SafeRender. The backing surface is cleared only when AutoClear is set.
 */
using System;
using System.Collections.Generic;
using Garvanex.Infrastructure.Utililities;
using SharpDX;



namespace Garvanex.D2D.VideoOverlay
{
    public class VideoOverlayRenderer : SceneRenderer<VideoOverlayResources, IScene, VideoOverlayLayer>
    {
        public readonly System.Collections.Generic.IDictionary<Type, ISceneItemRenderer> Renderers =
            new Dictionary<Type, ISceneItemRenderer>()
            {
                {typeof(PosOutput), new PosOutputRenderer()},
                {typeof(Fisheye), new FisheyeRenderer()},
                {typeof(Portal), new PortalRenderer()},
                {typeof(Polyline), new PolylineRenderer()},
                {typeof(Polygon), new PolygonRenderer()},
                {typeof(Counter), new CounterRenderer()},
                {typeof(Rectangle), new RectangleRenderer()}
            };

        public VideoOverlayRenderer()
            : base(EnumLayer<VideoOverlayLayer.VideoOverlayLayerType, VideoOverlayLayer>.CreateLayers())
        {
        }

        public bool AutoClear { get; set; }

        protected override ISceneItemRenderer GetRenderer(ISceneItem item)
        {
            // Returns null for any type not in Renderers.
            return Renderers.GetValueOrDefault(item.GetType());
        }

        protected override RectangleF? GetSceneClip(RenderingEventArgs<VideoOverlayResources, IScene> e)
        {
            // The clip covers the render target grown by 2 units on each side, so strokes at the
            // edges are not cut off.
            var result = e.RenderTarget.Size.ToRectangleF();
            result.Inflate(2f, 2f);
            return result;
        }

        protected override void OnClearing(RenderingEventArgs<VideoOverlayResources, IScene> e)
        {
            if (!AutoClear) return;
            base.OnClearing(e);
        }

        protected override void OnLayerRendering(LayerRenderingEventArgs<VideoOverlayResources, IScene, VideoOverlayLayer> e)
        {
            foreach (var sceneItem in e.Scene.SceneItems)
            {
                if (!sceneItem.IsVisible || !sceneItem.IsDrawableOnLayer(e.Layer)) continue;
                SafeRender(e, sceneItem);
            }
        }
    }
}
