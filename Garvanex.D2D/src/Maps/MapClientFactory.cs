using SharpDX;

namespace Garvanex.D2D.Maps
{
	/// <summary>
	/// Helper class for anything maybe shared when creating server viewer or editor controls (i.e. resources)
	/// </summary>
    public abstract class MapClientFactory : IFactory
    {
		/// <summary>
		/// Creates the renderer.
		/// </summary>
		/// <returns></returns>
        public abstract ISceneRenderer CreateRenderer();

		/// <summary>
		/// Creates the controller.
		/// </summary>
		/// <param name="ui">The ui.</param>
		/// <returns></returns>
		public abstract IController CreateController(IUiEventSource ui);

		/// <summary>
		/// Creates the resources.
		/// </summary>
		/// <returns></returns>
		public virtual ISceneResources CreateResources()
	    {
			// Default resources for every control this factory builds. Subclasses may override and
			// start from base.CreateResources().
			var resources = new MapResources();
		    resources.BackColor = null;
		    // ToColor3 keeps only RGB and alpha is then fixed at 0.8, so handle rings stay partly
		    // see-through: yellow when active, red when selected.
		    resources.HandleActiveBrushColor = new Color((Vector3)Color.Yellow.ToColor3(), 0.8f);
		    resources.HandleSelectedBrushColor = new Color((Vector3)HelpersD2D.FromWpfColor("#FFFF0000").ToColor3(), 0.8f);
		    return resources;
	    }

    }
}
