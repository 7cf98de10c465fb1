/*
 * Two comparers for resources that differ only in key order: ResourceComparer sorts by type, then
 * by title through NaturalStringComparer, then by id; ResourceComparerByTitleFirst sorts by title,
 * then type, then id. Nulls sort first, and the final id comparison decides between resources
 * whose type and title tie.
 */
using CentralServer;
using System;
using System.Collections;
using System.Collections.Generic;
using Garvanex.Infrastructure.Utililities;

namespace Garvanex.Data;

public class ResourceComparer : IComparer<IResource>, IComparer {
  private static ResourceComparer _default;
  /// <summary>
  /// Created lazily; the comparer keeps no state, so any instance orders the same.
  /// </summary>
  public static  ResourceComparer Default => _default ?? (_default = new ResourceComparer());

  public int Compare(IResource x, IResource y) {
    if (x == null && y == null) {
      return 0;
    }

    if (x == null) {
      return -1;
    }

    if (y == null) {
      return 1;
    }

    var compareResult = Comparer<ResourceType>.Default.Compare(x.Type, y.Type);
    if (compareResult != 0) {
      return compareResult;
    }

    compareResult = NaturalStringComparer.Default.Compare(x.Title, y.Title);
    if (compareResult != 0) {
      return compareResult;
    }

    return Comparer<int>.Default.Compare(x.Id, y.Id);
  }
  
  public int Compare(object x, object y) {
    // Casts directly, so a non-IResource argument throws InvalidCastException, unlike
    // RelationComparer, which maps it to null.
    return Compare((IResource)x, (IResource)y);
  }
}

public class ResourceComparerByTitleFirst : IComparer<IResource>, IComparer {
  private static  ResourceComparerByTitleFirst _default;
  public static   ResourceComparerByTitleFirst Default => _default ?? (_default = new ResourceComparerByTitleFirst());

  public int Compare(IResource x, IResource y) {
    if (x == null && y == null) {
      return 0;
    }

    if (x == null) {
      return -1;
    }

    if (y == null) {
      return 1;
    }

    // Title decides first here, so resources of different types interleave by title.
    var compareResult = NaturalStringComparer.Default.Compare(x.Title, y.Title);
    if (compareResult != 0) {
      return compareResult;
    }
    
    compareResult = Comparer<ResourceType>.Default.Compare(x.Type, y.Type);
    if (compareResult != 0) {
      return compareResult;
    }


    return Comparer<int>.Default.Compare(x.Id, y.Id);
  }

  public int Compare(object x, object y) {
    return Compare((IResource)x, (IResource)y);
  }
}
