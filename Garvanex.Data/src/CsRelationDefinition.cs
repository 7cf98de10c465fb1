/*
 * Holds the settings of one relation an object type has: the property that carries the key, the
 * type that key names, the relation kinds, an index description and an optional action.
 */
using System;
using CentralServer;
using Garvanex.Data;
using Garvanex.Infrastructure;
using Garvanex.Infrastructure.Utililities;

namespace Garvanex.Data {
  public class CsRelationDefinition {
    public CSObjectTypes CsObjectType { get; set; }
    public Action<object> CustomAction { get; set; }
    public RelationTypes RelationTypes { get; set; }
    public Type RelatedType { get; set; }
    public IIndexInfo IndexInfo { get; set; }
    public string Name { get; set; }
    public IPropertyWrapper PropertyWrapper { get; set;}
    public Type Type { get; set; }
  }
}
