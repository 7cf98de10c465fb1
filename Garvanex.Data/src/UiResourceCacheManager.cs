/*
 * Keeps a mutable graph of resources and parent/child relations keyed by id, and records what
 * changed since the last UpdateUiResources call in pending sets. AddOrUpdate and the Remove
 * methods edit the graph and fill those sets. UpdateUiResources then swaps the sets out, rebuilds
 * only the changed nodes into an immutable UiResourceSlim snapshot, applies the added and removed
 * resources to a title-first sorted set, and renumbers DefaultResourceSortOrder. Changes show in
 * UiResources1 and the sort order only after UpdateUiResources runs.
 */
using System;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.Linq;
using CentralServer;

namespace Garvanex.Data
{
/// <summary>
/// Summary description for UiResourceCacheManager.
/// This class is used to maintain a hierarchical structure of UiResources
/// </summary>
public class UiResourceCacheManager
{
    /// <summary>
    /// A missing endpoint gets an empty UiResource with no Resource, so a relation may arrive
    /// before its resources. Such a node enters the sorted set only once AddOrUpdate(Resource)
    /// fills it. _relations.Add throws on a known id, so AddOrUpdate(Relation) removes the old edge
    /// first.
    /// </summary>
    private void AddRelation(Relation relation)
    {
        if (!_uiResources.TryGetValue(relation.ParentId, out var parent))
        {
            parent = new UiResource(relation.ParentId);
            _uiResources.Add(parent.Id, parent);
        }

        if (!_uiResources.TryGetValue(relation.ChildId, out var child))
        {
            child = new UiResource(relation.ChildId);
            _uiResources.Add(child.Id, child);
        }

        var uiRelation = new UiRelation(relation, parent, child);
        _relations.Add(relation.Id, uiRelation);
        parent.Children.Add(uiRelation);
        child.Parents.Add(uiRelation);
        _updatedResources.Add(uiRelation.Parent);
        _updatedResources.Add(uiRelation.Child);
    }

    public void AddOrUpdate(Resource resource)
    {
        if (!_uiResources.TryGetValue(resource.Id, out var uiResource))
        {
            uiResource = new UiResource(resource.Id);
            _uiResources.Add(uiResource.Id, uiResource);
        }

        // A first Resource is queued as added. A replacement that the comparer ranks differently
        // must be re-inserted, so the old object is taken back from the pending adds or, if it was
        // already applied, queued for removal.
        if (uiResource.Resource is null)
            _addedSortedResources.Add(resource);
        else if (DefaultComparer.Compare(uiResource.Resource, resource) != 0)
        {
            if (!_addedSortedResources.Remove(uiResource.Resource))
                _removedSortedResources.Add(uiResource.Resource);
            _addedSortedResources.Add(resource);
        }

        uiResource.Resource = resource;
        _updatedResources.Add(uiResource);
    }

    public void AddOrUpdate(Relation relation)
    {
        if (_relations.TryGetValue(relation.Id, out var uiRelation))
        {
            // With the same endpoints only the stored Relation is swapped, and the graph and
            // pending sets stay unchanged.
            if (relation.ChildId == uiRelation.Relation.ChildId && relation.ParentId == uiRelation.Relation.ParentId)
            {
                uiRelation.Relation = relation;
                return;
            }

            Remove(uiRelation);
        }

        AddRelation(relation);
    }

    public void RemoveResource(int id)
    {
        if (_uiResources.TryGetValue(id, out var uiResource))
            Remove(uiResource);
    }

    /// <summary>
    /// Relations are unlinked first, over ToArray copies because Remove(UiRelation) edits these
    /// lists. That marks this node as updated, so it is dropped from _updatedResources afterwards.
    /// </summary>
    private void Remove(UiResource uiResource)
    {
        foreach (var uiRelation in uiResource.Parents.ToArray())
            Remove(uiRelation);

        foreach (var uiRelation in uiResource.Children.ToArray())
            Remove(uiRelation);

        _updatedResources.Remove(uiResource);
        _uiResources.Remove(uiResource.Id);
        _removedResources.Add(uiResource);
        if (uiResource.Resource is not null && !_addedSortedResources.Remove(uiResource.Resource))
            _removedSortedResources.Add(uiResource.Resource);
    }

    /// <summary>
    /// Both endpoints are marked updated so their id arrays are rebuilt. An endpoint left with no
    /// relations stays in the graph.
    /// </summary>
    private void Remove(UiRelation uiRelation)
    {
        uiRelation.Parent.Children.Remove(uiRelation);
        uiRelation.Child.Parents.Remove(uiRelation);
        _updatedResources.Add(uiRelation.Parent);
        _updatedResources.Add(uiRelation.Child);
        _relations.Remove(uiRelation.Id);
    }

    public void RemoveRelation(int id)
    {
        if (_relations.TryGetValue(id, out var uiRelation))
            Remove(uiRelation);
    }

    /// <summary>
    /// Updates the immutable values of this class and return the updated dictionary
    /// </summary>
    /// <returns></returns>
    public ImmutableDictionary<int, UiResourceSlim> UpdateUiResources()
    {
        // Each pending set is replaced before processing, so later changes go into the next batch.
        var removedResources = _removedSortedResources;
        _removedSortedResources = new();
        var addedResources = _addedSortedResources;
        _addedSortedResources = new();
        var updatedResources = _updatedResources;
        _updatedResources = new();
        var deletedResources = _removedResources;
        _removedResources = new();

        // Update uiResources
        var uiResources = _uiResourcesSnapshot.RemoveRange(deletedResources.Select(x => x.Id));
        // RemoveRange runs before SetItems, so an id deleted and re-added in one batch ends up
        // present. Unchanged nodes keep their previous slim instances.
        uiResources = uiResources.SetItems(updatedResources.Select(x => new KeyValuePair<int, UiResourceSlim>(
            x.Id,
            new(x.Id)
            {
                Resource = x.Resource,
                Children = x.Children.Count == 0 ? Array.Empty<int>() : x.Children.Select(r => r.Child.Id).ToArray(),
                Parents = x.Parents.Count == 0 ? Array.Empty<int>() : x.Parents.Select(r => r.Parent.Id).ToArray()
            })));
        _uiResourcesSnapshot = uiResources;

        // Update _sortedResources
        if (_sortedResources.Count == 0)
        {
            // When the set is empty there is nothing to remove, so it is built straight from the
            // added batch.
            _sortedResources = new(addedResources, DefaultComparer);
        }
        else
        {
            // Removals run before additions, so a retitled resource is not left at its old
            // position.
            foreach (var resource in removedResources)
                _sortedResources.Remove(resource);

            foreach (var resource in addedResources)
                _sortedResources.Add(resource);
        }

        // Update DefaultResourceSortOrder
        var i = 0;
        // Ranks are 1-based in comparer order; for example, sorted ids 7, 3, 9 give {7:1, 3:2,
        // 9:3}.
        DefaultResourceSortOrder = _sortedResources.ToDictionary(x => x.Id, _ => ++i);

        return uiResources;
    }

    public IReadOnlyDictionary<int, UiResourceSlim> UiResources1 => _uiResourcesSnapshot;
    private readonly Dictionary<int, UiResource> _uiResources = new();
    private readonly Dictionary<int, UiRelation> _relations = new();
    /// <summary>
    /// This comparer is shared by the sorted set and by AddOrUpdate's change test. SortedSet drops
    /// an item that compares equal to one already present.
    /// </summary>
    private static readonly IComparer<IResource> DefaultComparer = ResourceComparerByTitleFirst.Default;
    private ImmutableDictionary<int, UiResourceSlim> _uiResourcesSnapshot = ImmutableDictionary<int, UiResourceSlim>.Empty;
    /// <summary>
    /// Nodes whose slim entry is rebuilt at the next update.
    /// </summary>
    private HashSet<UiResource> _updatedResources = new();
    /// <summary>
    /// Nodes deleted since the last update, whose ids leave the snapshot.
    /// </summary>
    private HashSet<UiResource> _removedResources = new();

    private SortedSet<Resource> _sortedResources = new(DefaultComparer);
    /// <summary>
    /// Resources already applied to _sortedResources that are waiting to be taken out.
    /// </summary>
    private HashSet<Resource> _removedSortedResources = new();
    private HashSet<Resource> _addedSortedResources = new();
    public IReadOnlyDictionary<int, int> DefaultResourceSortOrder { get; private set; } = new Dictionary<int, int>();
}
}
