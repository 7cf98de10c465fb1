/*
 * Exposes an access-control icon's location to a property grid as a read-only point, narrowing the
 * double coordinates to float on each read.
 */
using Garvanex.Infrastructure;
using Garvanex.Infrastructure.Ui;
using System.ComponentModel;

namespace Garvanex.D2D.Maps
{
  public class AccessControlMapIconItemUiProperties : UiProperties<AccessControlMapIconItem>
  {
    public AccessControlMapIconItemUiProperties(AccessControlMapIconItem owner) : base(owner)
    {
    }

    [Category("Appearance")]
    [DisplayName("Location")]
    public UiPointF Location => new UiPointF((float)Owner.Location.X, (float)Owner.Location.Y);
  }
}
