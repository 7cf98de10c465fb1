/*
 * Draws a map scene through Direct2D by sending each scene item to a renderer chosen by its exact
 * runtime type. The overrides clear the target to the background color, clip each layer to the
 * scene bounds except the Attribution and DebugInfo layers, and draw handle layers with active
 * items last so they sit above the rest.
 */
using System;
using System.Collections.Generic;
using SharpDX;
using Vector2 = SharpDX.Vector2;
using System.Windows;
using Garvanex.D2D.BruTile;
using Garvanex.D2D.VideoOverlay;
using Garvanex.Infrastructure.Utililities;


namespace Garvanex.D2D.Maps.GeoMap
{
	public class GeoMapMapRenderer : MapRenderer
	{
		/// <summary>
		/// Lookup is by exact type, so a subclass of a listed type does not match, and an unlisted
		/// type gets null from GetValueOrDefault.
		/// </summary>
		private readonly IDictionary<Type, ISceneItemRenderer> _renderers;

		public GeoMapMapRenderer( MapRendererKind rendererType )
			: base( rendererType, MapLayer.CreateLayers( new[] { MapLayer.MapLayerType.DebugInfo } ) )
		{
			_renderers = new Dictionary<Type, ISceneItemRenderer>
			{
				{typeof( SlippyMap ), new SlippyMapRenderer( this )},
				{typeof( Camera ), new CameraRenderer( this )},
				{typeof( MapLink ), new MapLinkRenderer( this )},
				{typeof( UserButton ), new UserButtonRenderer( this )},
				{typeof( Attribution ), new AttributionRenderer( this )},
				{typeof( SharedLayout ), new SharedLayoutRenderer( this )},
				{typeof( Door ), new DoorRenderer( this )},
				{typeof( Indicator ), new IndicatorRenderer( this )},
				{typeof( Webpage ), new WebpageRenderer( this )},
				{typeof( DataChannel ), new DataChannelRenderer( this )},
				{typeof( DebugInfo ), new DebugInfoRenderer( this )},
				{typeof( SelectionRectangle ), new SelectionRectangleRenderer( this )},
				{typeof( Zone ), new ZoneRenderer( this )},
                {typeof( AccessControlMapIconItem ), new AccessControlMapIconItemRenderer( this )},
                {typeof( ControlPanel), new ControlPanelRenderer( this )}
            };
		}

		protected override ISceneItemRenderer GetRenderer( ISceneItem item )
		{
			return _renderers.GetValueOrDefault( item.GetType() );
		}

		protected override void OnClearing( RenderingEventArgs<MapResources, Scene> e )
		{
			e.RenderTarget.Clear( (Color4?)e.Resources.BackColor );
		}

		protected override void OnLayerRendering( LayerRenderingEventArgs<MapResources, Scene, MapLayer> e )
		{
			RectangleF? clip;
			// Attribution and DebugInfo draw unclipped, while the other layers are clipped to the
			// scene bounds. Each push below is paired with the pop after drawing.
			if ( e.Layer.LayerType != MapLayer.MapLayerType.Attribution && e.Layer.LayerType != MapLayer.MapLayerType.DebugInfo )
			{
				clip = e.Scene.Bounds.ToRectangleF();
			}
			else
			{
				clip = null;
			}

			if ( clip != null )
			{
				e.RenderTarget.PushAxisAlignedClip( clip.Value, SharpDX.Direct2D1.AntialiasMode.PerPrimitive );
			}

			if ( e.Layer.LayerType == MapLayer.MapLayerType.Handles )
			{
				RenderHandles( e );
			}
			else
			{
				RenderLayer( e );
			}

			if ( clip != null )
			{
				e.RenderTarget.PopAxisAlignedClip();
			}
		}

		protected override void OnRendering( RenderingEventArgs<MapResources, Scene> e )
		{
			// Clears to the background color, then lets the base render.
			e.RenderTarget.Clear( (Color4?)e.Resources.BackColor );

			base.OnRendering( e );
		}

		private void RenderHandles( LayerRenderingEventArgs<MapResources, Scene, MapLayer> e )
		{
			var active = new List<ISceneItem>();
			foreach ( var item in e.Scene.Items )
			{
				if ( !item.IsDrawableOnLayer( e.Layer ) )
				{
					continue;
				}

				// On a handle layer only ISceneDataItem items that are Active, Selected or under
				// the mouse are drawn.
				if ( !( item is ISceneDataItem sceneData ) || ( sceneData.Status & ( ItemStatuses.Active | ItemStatuses.Selected | ItemStatuses.MouseOver ) ) == 0 )
				{
					continue;
				}

				if ( sceneData.Status.HasFlag( ItemStatuses.Active ) )
				{
					// Active items are held back and drawn after the loop, so their handles sit
					// above the others.
					active.Add( item );
				}
				else
				{
					SafeRender( e, item );
				}
			}

			foreach ( var item in active )
			{
				SafeRender( e, item );
			}
		}

		private void RenderLayer( LayerRenderingEventArgs<MapResources, Scene, MapLayer> e )
		{
			if ( e.Selected )
			{
				// For a selected layer, only items that are Selected, Active or under the mouse
				// are drawn.
				foreach ( var item in e.Scene.Items )
				{
					if ( !item.Status.HasFlag( ItemStatuses.Selected )
					     && !item.Status.HasFlag( ItemStatuses.Active )
					     && !item.Status.HasFlag( ItemStatuses.MouseOver ) )
					{
						continue;
					}

					if ( !item.IsDrawableOnLayer( e.Layer ) )
					{
						continue;
					}

					SafeRender( e, item );
				}
			}
			else
			{
				foreach ( var item in e.Scene.Items )
				{
					if ( !item.IsDrawableOnLayer( e.Layer ) )
					{
						continue;
					}

					SafeRender( e, item );
				}
			}
		}

	}
}
