/*
 * Creates a controller bound to a UI event source, plus a scene renderer and scene resources.
 */
namespace Garvanex.D2D
{
    public interface IFactory
    {
        IController CreateController(IUiEventSource ui);
        ISceneRenderer CreateRenderer();
        ISceneResources CreateResources();
    }
}
