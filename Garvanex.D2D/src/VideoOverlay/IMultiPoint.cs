/*
 * A shape defined by a settable point array with a MaxPoints limit, which reports an insertion
 * index for a point.
 */
using System.Windows;

namespace Garvanex.D2D.VideoOverlay
{
    public interface IMultiPoint
    {
        Point[] Points { get; set; }

        int GetInsertPointIndex(ISceneData sceneData, Point point, out Point target);
        int MaxPoints { get; }
    }
}
