/*
 * Snapshot of one render pass: bounds, transform matrices, DPI scale, zoom, render time and the
 * list of computed items. `Clone` copies the snapshot into a new `Scene` with its own item list.
 * The item objects themselves are shared between the original and the copy.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;

namespace Garvanex.D2D
{
    /// <summary>
    /// Снимок сцены для отрисовки: матрицы и вычисленные элементы на момент времени.
    /// </summary>
    public class Scene : IScene
    {
        public Scene(Rect bounds, Matrix matrix, Matrix baseMatrix, DpiScale dpiScale, double relativeZoom, TimeSpan renderTime)
        {
            Bounds = bounds;
            Matrix = matrix;
            BaseMatrix = baseMatrix;
            DpiScale = dpiScale;
            RelativeZoom = relativeZoom;
            RenderTime = renderTime;
            // The list is created empty; callers fill `Items` after construction.
            Items = new List<ISceneItem>();
        }

        /// <summary>
        /// `ClientRect` is not a parameter of the main constructor, so it is copied separately
        /// here. `AddRange` copies the item references into the new list, so adding to one scene
        /// does not affect the other, while the items are shared.
        /// </summary>
        protected Scene(Scene other)
            : this(other.Bounds, other.Matrix, other.BaseMatrix, other.DpiScale, other.RelativeZoom, other.RenderTime)
        {
            ClientRect = other.ClientRect;
            Items.AddRange(other.Items);
        }

        public List<ISceneItem> Items { get; }

        public Matrix BaseMatrix { get; set; }

        public Rect Bounds { get; }

        public Rect ClientRect { get; set; }

        public Matrix Matrix { get; set; }

        public DpiScale DpiScale { get; set; }

        public TimeSpan RenderTime { get; set; }

        /// <summary>
        /// Exposes the same list as `Items`, not a copy.
        /// </summary>
        public IEnumerable<ISceneItem> SceneItems => Items;

        public double RelativeZoom { get; }

        /// <summary>
        /// Virtual so that subclasses can return their own type through their own copy constructor.
        /// </summary>
        public virtual object Clone()
        {
            return new Scene(this);
        }
    }
}
