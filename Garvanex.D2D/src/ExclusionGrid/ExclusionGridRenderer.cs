/*
 * Draws an exclusion-grid scene layer by layer, handing each item to the renderer registered for
 * its exact runtime type.
 */
using System.Collections.Generic;
using SharpDX;
using Garvanex.Infrastructure.Utililities;

namespace Garvanex.D2D.ExclusionGrid
{
    public class ExclusionGridRenderer : SceneRenderer<ExclusionGridResources, Scene, ExclusionGridLayer>
    {
        /// <summary>
        /// Lookup uses item.GetType(), so a subclass of a listed type finds no renderer of its own.
        /// </summary>
        public static readonly IDictionary<System.Type, ISceneItemRenderer> Renderers = new Dictionary<System.Type, ISceneItemRenderer>
        {
            { typeof(GridSceneItem), new GridRenderer() },
            { typeof(GridCellSceneItem), new GridCellRenderer() },
            { typeof(SelectionSceneSceneItem), new SelectionRectangleRenderer() }
        };

        public ExclusionGridRenderer() : base(ExclusionGridLayer.CreateLayers())
        {
        }

        public bool AutoClear { get; set; }

        protected override ISceneItemRenderer GetRenderer(ISceneItem item) => Renderers.GetValueOrDefault(item.GetType());

        /// <summary>
        /// Inflate grows each side by 2; a 100 by 50 target gives a clip of (-2,-2,104,54), so
        /// drawing that reaches up to 2 units past the edges stays inside it.
        /// </summary>
        protected override RectangleF? GetSceneClip(RenderingEventArgs<ExclusionGridResources, Scene> e)
        {
            var result = e.RenderTarget.Size.ToRectangleF();
            result.Inflate(2, 2);

            return result;
        }

        /// <summary>
        /// Clearing is skipped unless AutoClear is set, which it is not by default, so new drawing
        /// then goes over the target's existing content.
        /// </summary>
        protected override void OnClearing(RenderingEventArgs<ExclusionGridResources, Scene> e)
        {
            if (AutoClear)
            {
                base.OnClearing(e);
            }
        }

        /// <summary>
        /// Every scene item is offered to every layer, and items draw in scene order within a
        /// layer.
        /// </summary>
        protected override void OnLayerRendering(LayerRenderingEventArgs<ExclusionGridResources, Scene, ExclusionGridLayer> e)
        {
            foreach (var item in e.Scene.Items)
            {
                if (item.IsDrawableOnLayer(e.Layer))
                {
                    SafeRender(e, item);
                }
            }
        }
    }
}
