/*
 * Orders relations by parent id, then child id, and treats two relations as equal when both ids
 * match, so one instance serves both sorting and hashed collections.
 */
using System;
using System.Collections.Generic;
using CentralServer;
using Garvanex.Infrastructure.Utililities;

namespace Garvanex.Data {
  public class RelationComparer : IComparer<Relation>, System.Collections.IComparer, IEqualityComparer<Relation> {
    private static RelationComparer _default;
    /// <summary>
    /// Created lazily without locking; concurrent first calls may create separate instances, and
    /// since none holds state they all behave the same.
    /// </summary>
    public static RelationComparer Default => _default ?? (_default = new RelationComparer());

    public int Compare(object x, object y) {
      // Arguments that are not Relation become null and so sort first.
      return Compare(x as Relation, y as Relation);
    }

    public int Compare(Relation x, Relation y) {
      if (x == null && y == null) {
        return 0;
      }

      if (x == null) {
        return -1;
      }

      if (y == null) {
        return 1;
      }

      var parentIdCompare = x.ParentId.CompareTo(y.ParentId);
      if (parentIdCompare == 0) {
        return x.ChildId.CompareTo(y.ChildId);
      }
      return parentIdCompare;
    }

    public bool Equals(Relation x, Relation y) {
      if (x == null) {
        return y == null;
      }

      return y != null && x.ParentId == y.ParentId && x.ChildId == y.ChildId;
    }

    public int GetHashCode(Relation obj) {
      // A null relation hashes as ids (0, 0); Equals still tells it apart from a relation with
      // those ids.
      return obj != null ? HashHelper.GetHashCode(obj.ParentId, obj.ChildId) : HashHelper.GetHashCode(0, 0);
    }
  }
}
