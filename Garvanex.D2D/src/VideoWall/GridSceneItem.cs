/*
 * Precomputes the grid lines of a video-wall Grid for GridRenderer, from the grid's size and the
 * scene's GridSize.
 */
namespace Garvanex.D2D.VideoWall
{
    public class GridSceneItem : Grid, ISceneItem
    {
        public readonly Line[] Lines;
        public GridSceneItem(Grid source, VideoWallData sceneData) : base(source)
        {
            // Two border lines on the top and left edges, plus one horizontal line per row and one
            // vertical line per column; the last of each lies on the bottom or right edge.
            Lines = new Line[sceneData.GridSize.Height + sceneData.GridSize.Width + 2];

            int index = 0;

            Lines[index++] = new Line(0, 0, (float)source.Width, 0);
            Lines[index++] = new Line(0, 0, 0, (float)source.Height);

            // For a 300x200 grid with GridSize 3x2 there are 7 lines: horizontals at y=100 and
            // 200, and verticals at x=100, 200 and 300.
            var hStep = source.Height / sceneData.GridSize.Height;

            for(int i = 0; i < sceneData.GridSize.Height; i++)
                Lines[index++] = new Line(0, (float)(hStep * (i + 1)), (float)source.Width, (float)(hStep * (i + 1))).Offset(source.Location.ToVector2().ToVector());

            var wStep = source.Width / sceneData.GridSize.Width;

            for(int i = 0; i < sceneData.GridSize.Width; i++)
                Lines[index++] = new Line((float)(wStep * (i + 1)), 0, (float)(wStep * (i + 1)), (float)source.Height);
        }

        public bool IsDrawableOnLayer(ILayer layer)
        {
            return ((VideoWallLayer) layer).LayerType == VideoWallLayer.VideoWallLayerType.Grid;
        }
    }
}
