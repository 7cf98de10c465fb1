/*
 * Video-wall item that spans the scene from the origin, with its size copied from the scene data
 * when created. Compute turns it into a GridSceneItem holding the line geometry, and it reports
 * the scene's full bounds as its visible area.
 */
using System;
using System.Windows;

namespace Garvanex.D2D.VideoWall
{
    public class Grid : SceneItem
    {
        public Grid(VideoWallData sceneData)
        {
            Location = new Point(0.0, 0.0);
            Size = sceneData.Size;
        }

        protected Grid(Grid other)
            : base(other)
        {
        }

        public override object Clone()
        {
            return new Grid(this);
        }

        public override ISceneItem Compute(ISceneData sceneData, TimeSpan renderTime)
        {
            return new GridSceneItem(this, (VideoWallData)sceneData);
        }

        protected override Rect GetVisibleBounds(ISceneData sceneData)
        {
            return sceneData.Bounds;
        }
    }
}
