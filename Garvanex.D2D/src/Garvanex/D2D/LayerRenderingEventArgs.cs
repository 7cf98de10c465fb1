/*
 * Extends the scene rendering arguments with the layer being drawn and a flag for the pass that
 * draws selected items.
 */
using SharpDX.Direct2D1;

namespace Garvanex.D2D
{
    public class LayerRenderingEventArgs<TSceneResources, TScene, TLayer> : RenderingEventArgs<TSceneResources, TScene>
        where TSceneResources : ISceneResources
        where TScene : IScene
    {
        /// <summary>
        /// The target, factory, resources and scene go to the base arguments; only the layer and
        /// the flag are stored here.
        /// </summary>
        public LayerRenderingEventArgs(RenderTarget renderTarget, SharpDX.DirectWrite.Factory directWriteFactory, TSceneResources resources,
            TScene scene, TLayer layer, bool selected)
            : base(renderTarget, directWriteFactory, resources, scene)
        {
            Layer = layer;
            Selected = selected;
        }

        /// <summary>
        /// `TLayer` has no constraint, so any type, including a value type, can be carried.
        /// </summary>
        public TLayer Layer { get; }

        /// <summary>
        /// Проход отрисовки выделенных элементов.
        /// </summary>
        public bool Selected { get; }
    }
}
