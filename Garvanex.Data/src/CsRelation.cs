/*
 * Pairs a source object with the object it points to under a relation definition, and orders such
 * pairs by an id taken from the source object.
 */
using System;
using System.Collections.Generic;
using CentralServer;
using Garvanex.Data;

namespace Garvanex.Data {
  public class CsRelation {
    public readonly CsId Id;

    public readonly ICSObject Object;

    public readonly ICSObject RelatedObject;

    public readonly CsRelationDefinition RelationDefinition;

    public CsRelation(ICSObject csObject, CsRelationDefinition relationDefinition, ICSObject relatedObject) {
      Object           = csObject;
      // Built from the source object alone, so the related object plays no part in the Id or in
      // the order CsRelationComparer gives.
      Id               = new CsId(csObject);
      RelatedObject    = relatedObject;
      RelationDefinition = relationDefinition;
    }
  }

  public class CsRelationComparer : IComparer<CsRelation> {
    public int Compare(CsRelation x, CsRelation y) {
      if (x == null && y == null) {
        return 0;
      }

      // A null relation sorts before any non-null one.
      if (x == null) {
        return -1;
      }

      if (y == null) {
        return 1;
      }

      return x.Id.CompareTo(y.Id);
    }
  }
}
