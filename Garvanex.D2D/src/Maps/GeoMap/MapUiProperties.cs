/*
 * Exposes the slippy map image's location and size, and the map's own size, as Appearance entries
 * in a property grid. Values are converted between the double-based Point and Size types and float
 * UiPointF and UiSizeF.
 */
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using Garvanex.Infrastructure;
using Garvanex.Infrastructure.Ui;
using Garvanex.Infrastructure.Utililities;

namespace Garvanex.D2D.Maps.GeoMap
{
	public class MapUiProperties : UiProperties<GeoMapData>
	{
		public MapUiProperties( GeoMapData scene )
			: base( scene )
		{
		}

		[Category( "Appearance" )]
		[DisplayName( "Image Location" )]
		public UiPointF ImageLocation
		{
			// Reads are narrowed to float, so a double value that float cannot hold comes back
			// rounded.
			get { return new UiPointF( (float)Owner.SlippyMap.Location.X, (float)Owner.SlippyMap.Location.Y ); }
			set { Owner.SlippyMap.Location = new System.Windows.Point( value.X, value.Y ); }
		}

		[Category( "Appearance" )]
		[DisplayName( "Image Size" )]
		public UiSizeF ImageSize
		{
			get { return new UiSizeF( (float)Owner.SlippyMap.Width, (float)Owner.SlippyMap.Height ); }
			set { Owner.SlippyMap.Size = new System.Windows.Size( value.Width, value.Height ); }
		}

		[Category( "Appearance" )]
		[DisplayName( "Map Size" )]
		public UiSizeF Size
		{
			get { return new UiSizeF( (float)Owner.Size.Width, (float)Owner.Size.Height ); }
			// Sets the map's own Size, separate from the slippy map image size above.
			set { Owner.Size = new System.Windows.Size( value.Width, value.Height ); }
		}
	}
}
