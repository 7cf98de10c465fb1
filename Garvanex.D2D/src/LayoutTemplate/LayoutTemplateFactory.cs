/*
 * Supplies the matching renderer, controller and resources for layout templates; the controller is
 * bound to the given UI event source.
 */
namespace Garvanex.D2D.LayoutTemplate
{
    public class LayoutTemplateFactory : IFactory
    {
        public ISceneRenderer CreateRenderer()
        {
            return new LayoutTemplateRenderer();
        }

        public IController CreateController(IUiEventSource ui)
        {
            return new LayoutTemplateController(ui);
        }

        public ISceneResources CreateResources()
        {
            return new LayoutTemplateResources();
        }
    }
}
