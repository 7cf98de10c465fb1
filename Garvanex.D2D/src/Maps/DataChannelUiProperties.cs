using Garvanex.Infrastructure.Ui;
using Garvanex.D2D.Maps;

namespace Garvanex.D2D.Maps
{
    public class DataChannelUiProperties :
        UiProperties<DataChannel>
    {
        /// <summary>
        /// Default Constructor
        /// </summary>
        /// <param name="owner">Owner of the properties</param>
        public DataChannelUiProperties(DataChannel owner)
            : base(owner)
        {
        }

        /// <summary>
        /// Location on the map
        /// </summary>
        [System.ComponentModel.Category("Appearance")]
        [System.ComponentModel.DisplayName("Location")]
        public UiPointF Location
        {
            // Each read builds a new point from the owner's current location, narrowed to float.
            // With no setter, the location cannot be changed here.
            get { return new UiPointF((float)Owner.Location.X, (float)Owner.Location.Y); }
        }
    }
}
