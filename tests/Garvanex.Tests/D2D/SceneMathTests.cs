/*
 * Checks scene data zoom, panning, clamping and scene snapshots, and the polygon and line helpers.
 */
using System;
using System.Linq;
using System.Windows;
using Garvanex.D2D;
using Garvanex.D2D.ExclusionGrid;
using Xunit;

namespace Garvanex.Tests.Scenes
{
    public class SceneMathTests
    {
        [Fact]
        public void SceneData_ZoomPanAndSnapshot()
        {
            // A 400x200 map in a 200x100 window.
            var data = new ExclusionGridData { ClientSize = new Size(200, 100), Size = new Size(400, 200) };

            data.RelativeZoom = 1;
            // Zoom 1 fits the whole map, so one pixel shows two map units.
            Assert.Equal(new Vector(0.5, 0.5), data.ScaleVector);
            Assert.Equal(new Rect(0, 0, 400, 200), data.ViewPort);

            data.RelativeZoom = 2;
            // Zoom 2 halves the viewport about the centre to (100, 50, 200, 100), so client (0, 0)
            // is map point (100, 50).
            Assert.Equal(new Rect(100, 50, 200, 100), data.ViewPort);
            Assert.Equal(new Point(100, 50), data.TransformClientPoint(new Point(0, 0)));

            data.MoveViewPort(new Vector(50, 0));
            Assert.Equal(150, data.ViewPort.X);
            // The move is clamped to the map: x can go no further than 400 - 200 = 200, and y no
            // lower than 0.
            data.MoveViewPort(new Vector(1000, -1000));
            Assert.Equal(new Point(200, 0), data.ViewPort.Location);

            // The scene carries every item, with the grid first, and the data's matrix and zoom.
            var scene = (Scene)data.GetScene(TimeSpan.FromSeconds(1));
            Assert.Equal(data.GetAllItems().Count(), scene.Items.Count);
            Assert.IsType<GridSceneItem>(scene.Items[0]);
            Assert.Equal(data.Matrix, scene.Matrix);
            Assert.Equal(2, scene.RelativeZoom);

            // A window of zero size gives no scene.
            data.ClientSize = new Size(0, 0);
            Assert.Null(data.GetScene(TimeSpan.Zero));
        }

        [Fact]
        public void Helpers_PolygonsAndSegments()
        {
            var square = new[] { new Point(0, 0), new Point(10, 0), new Point(10, 10), new Point(0, 10) };
            // The bow tie's edges cross each other, so it is not a simple polygon.
            var bowTie = new[] { new Point(0, 0), new Point(10, 10), new Point(10, 0), new Point(0, 10) };

            Assert.True(new Point(5, 5).IsPointInPolygon(square));
            Assert.False(new Point(15, 5).IsPointInPolygon(square));
            Assert.True(square.IsSimplePolygon());
            Assert.False(bowTie.IsSimplePolygon());
            Assert.True(Line.Intersects(new Line(0, 0, 10, 10), new Line(0, 10, 10, 0)));
            Assert.False(Line.Intersects(new Line(0, 0, 10, 0), new Line(0, 1, 10, 1)));
            // A point 0.5 off the line counts as on it with a tolerance of 1.
            Assert.True(new Point(5, 5.5).IsPointInLine(new Line(0, 5, 10, 5), 1));
        }
    }
}
