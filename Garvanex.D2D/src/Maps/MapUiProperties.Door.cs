using System.ComponentModel;
using Garvanex.Infrastructure.Ui;

namespace Garvanex.D2D.Maps
{
    /// <summary>
    /// Shows a door's location in the property grid as floats under Appearance; it has no setter,
    /// so the grid can't edit it.
    /// </summary>
    public class DoorUiProperties : UiProperties<Door>
    {
        public DoorUiProperties(Door owner)
            : base(owner)
        {
        }

        [Category("Appearance")]
        [DisplayName("Location")]
        public UiPointF Location
        {
            get { return new UiPointF((float)Owner.Location.X, (float)Owner.Location.Y); }
        }
    }
}
