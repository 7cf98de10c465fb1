/*
 * Draws one scene item for one layer using the Direct2D target, DirectWrite factory, shared
 * resources and scene.
 */
using SharpDX.Direct2D1;
using SharpDX.DirectWrite;
using Factory = SharpDX.DirectWrite.Factory;

namespace Garvanex.D2D
{
    public interface ISceneItemRenderer
    {
        void Render(RenderTarget renderTarget, Factory directWriteFactory,
            ISceneResources resources, IScene scene, ISceneItem sceneItem, ILayer layer);
    }
}
