/*
 * Builds the editor set for image maps: a console-kind renderer, an editor controller and
 * resources with a white back color.
 */
using SharpDX;

namespace Garvanex.D2D.Maps.ImageMap
{
    public class MapEditorFactory : IFactory
    {
        public ISceneRenderer CreateRenderer() =>
            new ImageMapRenderer(MapRendererKind.Console);

        public IController CreateController(IUiEventSource ui) =>
            new ImageMapMapEditorController(ui);

        public ISceneResources CreateResources() =>
            new MapResources { BackColor = Color.White };
    }
}
