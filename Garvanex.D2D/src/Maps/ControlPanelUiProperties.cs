/*
 * Shows a control panel's location in a property grid as a read-only float point, recomputed from
 * the owner on every read.
 */
using Garvanex.Infrastructure;
using System.ComponentModel;
using Garvanex.Infrastructure.Ui;

namespace Garvanex.D2D.Maps
{
  public class ControlPanelUiProperties : UiProperties<ControlPanel>
  {
    public ControlPanelUiProperties(ControlPanel owner) : base(owner)
    {
    }

    [Category("Appearance")]
    [DisplayName("Location")]
    public UiPointF Location => new UiPointF((float)Owner.Location.X, (float)Owner.Location.Y);
  }
}
