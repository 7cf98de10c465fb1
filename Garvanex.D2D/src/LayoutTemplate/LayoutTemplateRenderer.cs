/*
 * Draws layout template scenes across the layers built from LayoutTemplateLayerType. For each
 * layer it offers every scene item, and draws each item that accepts the layer with the renderer
 * mapped to its runtime type.
 */
using System;
using System.Collections.Generic;
using Garvanex.Infrastructure.Utililities;

namespace Garvanex.D2D.LayoutTemplate
{
    public class LayoutTemplateRenderer: SceneRenderer<LayoutTemplateResources, Scene, LayoutTemplateLayer>
    {
        /// <summary>
        /// Looked up by exact runtime type, so a subclass of a listed type finds no entry, and
        /// SafeRender then skips it when the lookup gives null.
        /// </summary>
        public static readonly IDictionary<Type, ISceneItemRenderer> Renderers = new Dictionary<Type, ISceneItemRenderer>
        {
            {typeof (GridSceneItem), new GridRenderer()},
            {typeof (ViewportSceneItem), new ViewportRenderer()},
            {typeof (SelectionSceneSceneItem), new SelectionRectangleRenderer()}
        };

        public LayoutTemplateRenderer():base(EnumLayer<LayoutTemplateLayer.LayoutTemplateLayerType, LayoutTemplateLayer>.CreateLayers())
        {

        }

        protected override ISceneItemRenderer GetRenderer(ISceneItem item)
        {
            return Renderers.GetValueOrDefault(item.GetType());
        }

        protected override SharpDX.RectangleF? GetSceneClip(RenderingEventArgs<LayoutTemplateResources, Scene> e)
        {
            var clip = e.RenderTarget.Size.ToRectangleF();
            // Grows the clip by 2 on every side. Example: an 800 by 600 target clips from (-2, -2)
            // to (802, 602), so the 2-pixel strokes on the outer edge are kept.
            clip.Inflate(2, 2);
            return clip;
        }

        protected override void OnLayerRendering(LayerRenderingEventArgs<LayoutTemplateResources, Scene, LayoutTemplateLayer> e)
        {
            foreach (var item in e.Scene.Items)
            {
                // Each item decides through IsDrawableOnLayer which layers it is drawn on.
                if (item.IsDrawableOnLayer(e.Layer))
                    SafeRender(e, item);
            }
        }

        protected override void OnRendering(RenderingEventArgs<LayoutTemplateResources, Scene> e)
        {
            // Fills the target with BackColor before the base class walks the layers.
            e.RenderTarget.Clear(e.Resources.BackColor);
            base.OnRendering(e);
        }


    }
}
