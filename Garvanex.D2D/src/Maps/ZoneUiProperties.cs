using System.ComponentModel;
using Garvanex.Infrastructure.Ui;
using Garvanex.D2D.Maps;

namespace Garvanex.D2D.Maps
{
    public class ZoneUiProperties :
        UiProperties<Zone>
    {
        /// <summary>
        /// Default Constructor
        /// </summary>
        /// <param name="owner">Owner of the properties</param>
        public ZoneUiProperties(Zone owner)
            : base(owner)
        {
        }

        /// <summary>
        /// Location on the map
        /// </summary>
        [DisplayName("Location")]
        public UiPointF Location
        {
            // Rebuilt from the owner's location on each read and narrowed to float. Having no
            // setter, it cannot move the zone.
            get { return new UiPointF((float)Owner.Location.X, (float)Owner.Location.Y); }
        }
    }
}
