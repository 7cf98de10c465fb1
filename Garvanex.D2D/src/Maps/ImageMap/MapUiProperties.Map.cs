/*
 * Exposes image map settings to a property grid under the Appearance category. Values are
 * converted between the double-based point and size of the scene and float UI types, so precision
 * beyond float is lost when a value is read back.
 */
using System.ComponentModel;
using Garvanex.Infrastructure.Ui;

namespace Garvanex.D2D.Maps.ImageMap
{
    public class MapUiProperties : UiProperties<ImageMapData>
    {
        public MapUiProperties(ImageMapData scene)
            : base(scene)
        {
        }

        [Category("Appearance")]
        [DisplayName("Image Location")]
        public UiPointF ImageLocation
        {
            // Reads the background location as floats; the setter writes it back as a double
            // point.
            get { return new UiPointF((float)Owner.Background.Location.X, (float)Owner.Background.Location.Y); }
            set { Owner.Background.Location = new System.Windows.Point(value.X, value.Y); }
        }

        [Category("Appearance")]
        [DisplayName("Image Size")]
        public UiSizeF ImageSize
        {
            get { return new UiSizeF((float)Owner.Background.Width, (float)Owner.Background.Height); }
            set { Owner.Background.Size = new System.Windows.Size(value.Width, value.Height); }
        }

        [Category("Appearance")]
        [DisplayName("Map Size")]
        public UiSizeF Size
        {
            get { return new UiSizeF((float)Owner.Size.Width, (float)Owner.Size.Height); }
            // Changes the map size only; the background image size is a separate setting.
            set { Owner.Size = new System.Windows.Size(value.Width, value.Height); }
        }

        [Category("Appearance")]
        [DisplayName("Show grid")]
        public bool ShowSnapGrid
        {
            get { return Owner.SnapGrid.IsVisible; }
            set { Owner.SnapGrid.IsVisible = value; }
        }

        [Category("Appearance")]
        [DisplayName("Lock grid")]
        public bool LockSnapGrid
        {
            // The grid counts as locked whenever it holds a scale vector of its own.
            get { return Owner.SnapGrid.ScaleVector != null; }
            // Locking copies the map's current scale vector, so if the map has none the grid stays
            // unlocked; unlocking clears it.
            set { Owner.SnapGrid.ScaleVector = value ? Owner.ScaleVector : default(System.Windows.Vector?); }
        }
    }
}
