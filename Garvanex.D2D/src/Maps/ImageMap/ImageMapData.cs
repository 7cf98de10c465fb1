/*
 * Holds image map scene data: a background image item and a 40x40 snap grid on top of the base map
 * data. Copies made by Clone get their own Background, while the snap grid object is shared with
 * the source.
 */
using System.Collections.Generic;
using SharpDX;

namespace Garvanex.D2D.Maps.ImageMap
{
    public class ImageMapData : MapData
    {
        public ImageMapData()
        {
            // The background starts with the map's size at construction time.
            Background = new Background { Size = Size };
            SnapGrid = new SnapGrid { GridSize = new System.Windows.Size(40, 40), SceneData = this };
        }

        protected ImageMapData(ImageMapData other) : base(other)
        {
            Background = (Background)other.Background.Clone();
            BackgroundColor = other.BackgroundColor;
            // Shares the same SnapGrid instance with the source, whose SceneData still refers to
            // the source data.
            SnapGrid = other.SnapGrid;
            MousePoint = other.MousePoint;
        }

        public Background Background { get; set; }

        public System.Windows.Point? MousePoint { get; set; }

        public override object Clone()
        {
            return new ImageMapData(this);
        }

        public SnapGrid SnapGrid { get; set; }

        public override IEnumerable<MapItem> GetAllItems()
        {
            // Background is yielded first and the snap grid second, ahead of all base items.
            yield return Background;
            yield return SnapGrid;
            foreach (var item in base.GetAllItems()) yield return item;
        }

        public override IUiProperties GetUiProperties()
        {
            return new MapUiProperties(this);
        }
    }
}
