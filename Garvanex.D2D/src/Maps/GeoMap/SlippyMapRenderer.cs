/*
 * Draws the slippy map layer with Direct2D. Each tile placeholder is painted with a placeholder
 * brush, clipped to its rectangle, and covered with whatever bitmaps MapResources can supply for
 * it. When a tile's own image is not available, tiles from other schema levels are looked up and
 * drawn in its place. The indices of every drawn tile are passed to CleanupTiles after all
 * placeholders are done.
 */
namespace Garvanex.D2D.Maps.GeoMap
{
	using System.Collections.Generic;
	using System.Linq;
	using System.Windows;
	using System.Windows.Media;
	using Garvanex.D2D.BruTile;
	using global::BruTile;
	using SharpDX;
	using SharpDX.Direct2D1;
	using RectangleF = SharpDX.RectangleF;
	public class SlippyMapRenderer : MapItemRenderer
	{
		public SlippyMapRenderer(MapRenderer mapRenderer)
			: base(mapRenderer)
		{
		}
		public override void Render(RenderTarget renderTarget, SharpDX.DirectWrite.Factory directWriteFactory, MapResources resources, IScene scene, ISceneItem sceneItem, MapLayer enumLayer)
		{
			if (enumLayer.LayerType == MapLayer.MapLayerType.SlippyMap)
			{
				DrawSlippyMap(renderTarget, scene, (SlippyMap)sceneItem, resources);
			}
		}
		private void DrawSlippyMap(RenderTarget renderTarget, IScene scene, SlippyMap slippyMap, MapResources resources)
		{
			// The render target applies BaseMatrix, while tile rectangles are mapped through
			// scene.Matrix.
			renderTarget.Transform = Helpers.ToMatrix3X2(scene.BaseMatrix);
			var tiles = new List<TileIndex>();
			foreach (var tile in slippyMap.Tiles)
			{
				var tp = scene.Matrix.Transform(tile.Rect.TopLeft);
				var bm = scene.Matrix.Transform(tile.Rect.BottomRight);
				var rect = Helpers.ToRectangleF(new Rect(tp, bm));
				renderTarget.FillRectangle(rect, resources.TilePlaceHolderBrush);
				// The clip keeps substitute tiles, which can reach past this placeholder, inside
				// its rectangle; it must be popped before the next tile.
				renderTarget.PushAxisAlignedClip(rect, AntialiasMode.Aliased);
				foreach (var t in GetTiles(renderTarget, scene, slippyMap, resources, tile))
				{
					tp = scene.Matrix.Transform(t.Rect.TopLeft);
					bm = scene.Matrix.Transform(t.Rect.BottomRight);
					var r = Helpers.ToRectangleF(new Rect(tp, bm));
					renderTarget.DrawBitmap(t.Image, r, 1, BitmapInterpolationMode.Linear);
					tiles.Add(t.Index);
				}
				renderTarget.PopAxisAlignedClip();
			}
			resources.CleanupTiles(tiles);
		}
		private static IList<TilePlaceholder> GetTiles(RenderTarget renderTarget, IScene scene, SlippyMap slippyMap, MapResources resources, TilePlaceholder tile)
		{
			var result = new List<TilePlaceholder>();
			// A tile whose own image is available is returned alone, with no search.
			tile.Image = resources.GetTile(tile.Index, renderTarget);
			if (tile.Image != null)
			{
				result.Add(tile);
				return result;
			}
			// Each round doubles units per pixel and stops at level "0" or at the first level
			// where any tile loads; every loaded tile of that level is kept.
			var unitPerPixel = tile.UnitsPerPixel;
			var coarserSteps = 0;
			do
			{
				var tileSchemaLevel = OsmData.GetNearestLevel(OsmData.TileSchema.Resolutions, unitPerPixel);
				if (tileSchemaLevel == "0")
				{
					break;
				}
				unitPerPixel = unitPerPixel * 2;
				var coarserTiles = SlippyMap.GetTiles(tile, scene.Bounds, tileSchemaLevel);
				var anyLoaded = false;
				for (var i = 0; i < coarserTiles.Count; i++)
				{
					var t = coarserTiles[i];
					t.Image = resources.GetTile(t.Index, renderTarget);
					if (t.Image != null)
					{
						result.Add(t);
						anyLoaded = true;
					}
				}
				if (anyLoaded)
				{
					break;
				}
				coarserSteps++;
			} while (true);
			// Next, up to three rounds halve units per pixel and stop at level "18" or when any
			// tile loads; these tiles are added after the coarser ones, so they are drawn on top.
			unitPerPixel = tile.UnitsPerPixel;
			var finerSteps = 0;
			while (finerSteps <= 2)
			{
				var tileSchemaLevel = OsmData.GetNearestLevel(OsmData.TileSchema.Resolutions, unitPerPixel);
				if (tileSchemaLevel == "18")
				{
					break;
				}
				unitPerPixel = unitPerPixel / 2;
				var anyLoaded = false;
				var finerTiles = SlippyMap.GetTiles(tile, scene.Bounds, tileSchemaLevel);
				for (var i = 0; i < finerTiles.Count; i++)
				{
					var t = finerTiles[i];
					t.Image = resources.GetTile(t.Index, renderTarget);
					if (t.Image != null)
					{
						result.Add(t);
						anyLoaded = true;
					}
				}
				if (anyLoaded)
				{
					break;
				}
				finerSteps++;
			}
			return result;
		}
	}
}
