using SharpDX.Direct2D1;
using SharpDX.DirectWrite;

namespace Garvanex.D2D
{
    public interface ISceneItemRenderer
    {
        void Render(RenderTarget renderTarget, Factory directWriteFactory,
            ISceneResources resources, IScene scene, ISceneItem sceneItem, ILayer layer);
    }
}
