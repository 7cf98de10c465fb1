using System.ComponentModel;
using Garvanex.Infrastructure.Ui;

namespace Garvanex.D2D.Maps
{
	/// <summary>
	/// UI properties of the indicator map item.
	/// </summary>
	public class IndicatorUiProperties : UiProperties<Indicator>
	{
		/// <summary>
		/// Creates a new instance.
		/// </summary>
		/// <param name="owner">The owner.</param>
		public IndicatorUiProperties(Indicator owner) : base(owner)
		{
		}

		/// <summary>
		/// Read-only. Each get converts the owner's current location to floats.
		/// </summary>
		[Category("Appearance"), DisplayName("Location")]
		public UiPointF Location => new UiPointF((float) Owner.Location.X, (float) Owner.Location.Y);
	}
}
