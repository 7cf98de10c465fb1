/*
 * Collects the child resources of a set of roots from a parent-to-child relation lookup, either
 * across all levels by breadth-first search or one level down. Both keep only resources of allowed
 * types and return each resource at most once.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CentralServer;

namespace Garvanex.Data;

public static class LookupDataHelpers {
  public static List<Resource> GetAllChildren(
      IList<IResource> roots,
      IReadOnlyDictionary<int, Resource> resourcesById,
      ILookup<int, Relation> relationsByParentId,
      ISet<ResourceType> allowedTypes
      ) {
    var results = new List<Resource>();
    var visited = new HashSet<int>(); // track visited resource IDs
    var queue = new Queue<int>();

    foreach (var root in roots) {
      // Roots are marked visited first, so a root reached again as another node's child is never
      // added to the results, and duplicate roots are queued once.
      if (visited.Add(root.Id)) {
        queue.Enqueue(root.Id);
      }
    }

    while (queue.Count > 0) {
      var currentId = queue.Dequeue();

      foreach (var relation in relationsByParentId[currentId]) {
        var childId = relation.ChildId;
        //fast way to skip processing of already visited branches
        if (visited.Add(childId)) {
          // A child that is filtered out by type or missing from resourcesById is still queued, so
          // its allowed descendants are found: A→B→C with B disallowed still returns C.
          if (resourcesById.TryGetValue(childId, out var child) && allowedTypes.Contains(child.Type)) {
            results.Add(child);
          }

          //find all indirectly related resources
          queue.Enqueue(childId);
        }
      }
    }

    return results;
  }

  public static List<Resource> GetDirectChildren(IList<IResource> roots,
                                                 IReadOnlyDictionary<int, Resource> resourcesById,
                                                 ILookup<int, Relation> relationsByParentId,
                                                 ISet<ResourceType> allowedTypes
                                                 ) {
    var results = new List<Resource>();
    var visited = new HashSet<int>(); // to avoid duplicates

    foreach (var root in roots) {
      var children = relationsByParentId[root.Id];
      foreach (var relation in children) {
        var childId = relation.ChildId;
        // The visited mark is set only on a match, and, unlike in GetAllChildren, a root can
        // appear here as another root's child.
        if (!visited.Contains(childId) &&
          resourcesById.TryGetValue(childId, out var child) &&
          allowedTypes.Contains(child.Type)) {
          results.Add(child);
          visited.Add(childId);
        }
      }
    }

    return results;
  }
}
