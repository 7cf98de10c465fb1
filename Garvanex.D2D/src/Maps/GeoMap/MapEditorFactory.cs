/*
 * Builds the GeoMap editor's parts: a Console-kind renderer, a controller bound to the given UI
 * event source, and resources with a white background.
 */
using Garvanex.Infrastructure;
using SharpDX;

namespace Garvanex.D2D.Maps.GeoMap
{
	public class MapEditorFactory : IFactory
	{
		public ISceneRenderer CreateRenderer()
		{
			return new GeoMapMapRenderer( MapRendererKind.Console );
		}

		public IController CreateController( IUiEventSource ui )
		{
			return new GeoMapMapEditorController( ui );
		}

		public ISceneResources CreateResources()
		{
			return new MapResources
			{
				BackColor = Color.White
			};
		}
	}
}
