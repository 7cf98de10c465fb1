/*
 * Renders a scene from SceneRenderArgs, either in full or in part.
 */
namespace Garvanex.D2D
{
    public interface ISceneRenderer
    {
        void Render(SceneRenderArgs args);

        void RenderPart(SceneRenderArgs args);
    }
}
