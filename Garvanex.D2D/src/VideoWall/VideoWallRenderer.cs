/*
 * Renders a video wall scene: it clears to the back color and then runs the base rendering; for
 * each layer passed to OnLayerRendering it draws every scene item that accepts that layer, using a
 * renderer chosen by the item's runtime type.
 */
namespace Garvanex.D2D.VideoWall
{
	using System;
	using System.Collections.Generic;
	using Garvanex.Infrastructure.Utililities;
	using SharpDX;
	using SharpDX.Direct2D1;

	public class VideoWallRenderer : SceneRenderer<VideoWallResources, Scene, VideoWallLayer>
	{
		/// <summary>
		/// Keys are exact runtime types, so a subclass of these items does not match any entry
		/// here.
		/// </summary>
		private static readonly IDictionary<Type, ISceneItemRenderer> Renderers = new Dictionary<Type, ISceneItemRenderer>
		{
			{ typeof(GridSceneItem), new GridRenderer() },
			{ typeof(ScreenSceneItem), new ScreenRenderer() },
			{ typeof(SelectionSceneSceneItem), new SelectionRectangleRenderer() },
		};

		public VideoWallRenderer()
			: base(VideoWallLayer.CreateLayers())
		{
		}

		protected override ISceneItemRenderer GetRenderer(ISceneItem item)
		{
			return Renderers.GetValueOrDefault(item.GetType());
		}

		protected override RectangleF? GetSceneClip(RenderingEventArgs<VideoWallResources, Scene> e)
		{
			// The clip is the target size grown by 2 on every side, e.g. a 300 by 200 target gives
			// (-2,-2,304,204).
			RectangleF clip = e.RenderTarget.Size.ToRectangleF();
			clip.Inflate(2, 2);

			return clip;
		}

		protected override void OnLayerRendering(LayerRenderingEventArgs<VideoWallResources, Scene, VideoWallLayer> e)
		{
			foreach (var item in e.Scene.Items)
			{
				if (item.IsDrawableOnLayer(e.Layer))
				{
					SafeRender(e, item);
				}
			}
		}

		protected override void OnRendering(RenderingEventArgs<VideoWallResources, Scene> e)
		{
			e.RenderTarget.Clear(e.Resources.BackColor);

			base.OnRendering(e);
		}
	}
}
