using SharpDX;
using SharpDX.Direct2D1;
using SharpDX.DirectWrite;
using System.Collections.Generic;
using System.Windows;

namespace Garvanex.D2D.Maps
{
	/// <summary>
	/// Abstract Laser Mapping Scene renderer.
	/// </summary>
	public abstract class MapRenderer : SceneRenderer<MapResources, Scene, MapLayer>
	{
		/// <summary>
		/// Creates a new instance of the class.
		/// </summary>
		/// <param name="rendererKind">Kind of renderer to use.</param>
		/// <param name="layers">List of layers to use for rendering and hit-testing.</param>
		protected MapRenderer(MapRendererKind rendererKind, IList<MapLayer> layers) : base(layers)
		{
			// The kind is fixed at construction and only this class can set it. The layers go to
			// the base for rendering and hit-testing.
			RendererKind = rendererKind;
		}

		public MapRendererKind RendererKind { get; private set; }

	}
}
