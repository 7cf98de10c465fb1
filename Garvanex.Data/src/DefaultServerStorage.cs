/*
 * A server storage entry with default and icon flags; ids at or below the last system id mark
 * system objects, and Clone copies just five properties into a new instance.
 */
using CentralServer;

namespace Garvanex.Data;

public class DefaultServerStorage : ServerStorage, ICsObjectSurrogate {
  public bool IsDefault { get; set; }

  public bool ShowIcon { get; set; }

  public override bool IsSystemObject => Id <= SystemId.LastSystemObjectId;

  public override object Clone() {
    DefaultServerStorage myClone = new DefaultServerStorage();
    myClone.Id          = Id;
    myClone.IsDefault   = IsDefault;
    myClone.ServerId    = ServerId;
    myClone.ShowIcon    = ShowIcon;
    myClone.Title       = Title;

    return myClone;
  }
}
