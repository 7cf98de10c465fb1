/*
 * A cloneable scene snapshot holding the base and current transform matrices, bounds, client
 * rectangle, DPI scale, render time, the items to draw and a relative zoom.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;
using BoundsData = System.Tuple<System.Windows.Rect, System.Windows.Media.Matrix>;

namespace Garvanex.D2D
{
    public interface IScene : ICloneable
    {
        Matrix BaseMatrix { get; set; }
        Rect Bounds { get; }
        Rect ClientRect { get; set; }
        Matrix Matrix { get; set; }
        DpiScale DpiScale { get; set; }
        
        /// <summary>
        /// The render time is settable, so a snapshot can be stamped with the time it was produced
        /// for.
        /// </summary>
        TimeSpan RenderTime { get; set; }
        IEnumerable<ISceneItem> SceneItems { get; }

        double RelativeZoom { get; }
    }
}
