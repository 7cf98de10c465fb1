/*
 * Builds the geo map client pair: a GeoMapClientController bound to the given UI event source and
 * a client-kind GeoMapMapRenderer.
 */
namespace Garvanex.D2D.Maps.GeoMap
{
	using Garvanex.Infrastructure.Ui;
	public class GeoMapClientFactory : MapClientFactory
	{
		public override IController CreateController(IUiEventSource ui)
		{
			return new GeoMapClientController { UiEventSource = ui };
		}
		public override ISceneRenderer CreateRenderer()
		{
			return new GeoMapMapRenderer(MapRendererKind.Client);
		}
	}
}
