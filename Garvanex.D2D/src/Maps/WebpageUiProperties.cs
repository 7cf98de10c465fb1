using Garvanex.Infrastructure.Ui;
using Garvanex.D2D.Maps;

namespace Garvanex.D2D.Maps
{
    public class WebpageUiProperties :
        UiProperties<Webpage>
    {
        /// <summary>
        /// Default Constructor
        /// </summary>
        /// <param name="owner">Owner of the properties</param>
        public WebpageUiProperties(Webpage owner)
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
            // A fresh point is built from the owner's location on every read, narrowed to float.
            // Without a setter this stays read-only.
            get { return new UiPointF((float)Owner.Location.X, (float)Owner.Location.Y); }
        }
    }
}
