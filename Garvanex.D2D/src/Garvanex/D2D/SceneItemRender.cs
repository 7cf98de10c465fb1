/*
 * Bridges the untyped renderer interface to a typed one. The explicit interface method casts the
 * resources and layer and forwards them to the abstract typed `Render`.
 */
using SharpDX.Direct2D1;

namespace Garvanex.D2D
{
    /// <summary>
    /// Базовый рендерер элемента сцены с типизированными ресурсами и слоем.
    /// </summary>
    public abstract class SceneItemRender<TResources, TLayer> : ISceneItemRenderer
        where TResources : ISceneResources
        where TLayer : ILayer
    {
        public abstract void Render(RenderTarget renderTarget, SharpDX.DirectWrite.Factory directWriteFactory, TResources resources,
            IScene scene, ISceneItem sceneItem, TLayer enumLayer);

        void ISceneItemRenderer.Render(RenderTarget renderTarget, SharpDX.DirectWrite.Factory directWriteFactory, ISceneResources resources,
            IScene scene, ISceneItem sceneItem, ILayer layer)
        {
            // If the arguments are not of the expected types, the casts throw
            // `InvalidCastException` instead of rendering.
            Render(renderTarget, directWriteFactory, (TResources)resources, scene, sceneItem, (TLayer)layer);
        }
    }
}
