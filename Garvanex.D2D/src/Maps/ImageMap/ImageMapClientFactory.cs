/*
 * Builds the client-side pair for image maps: a controller bound to the given UI event source and
 * a client-kind renderer.
 */
namespace Garvanex.D2D.Maps.ImageMap
{
    public class ImageMapClientFactory : MapClientFactory
    {
        public override IController CreateController(IUiEventSource ui) =>
            new ImageMapClientController { UiEventSource = ui };

        public override ISceneRenderer CreateRenderer() =>
            new ImageMapRenderer(MapRendererKind.Client);
    }
}
