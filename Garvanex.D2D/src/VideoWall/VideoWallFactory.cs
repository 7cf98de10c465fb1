/*
 * Creates the renderer, the resources and a controller bound to a UI event source for the video
 * wall scene.
 */
namespace Garvanex.D2D.VideoWall
{
	using System;

	public class VideoWallFactory : IFactory
	{
		public ISceneRenderer CreateRenderer()
		{
			return new VideoWallRenderer();
		}

		public IController CreateController(IUiEventSource ui)
		{
			return new VideoWallController(ui);
		}

		public ISceneResources CreateResources()
		{
			return new VideoWallResources();
		}

		public IController CreateController()
		{
			throw new NotImplementedException();
		}
	}
}
