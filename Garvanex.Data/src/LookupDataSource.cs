/*
 * Mutable copy of the eight lookup tasks of a LookupData: the constructor reads each task from an
 * existing instance, callers may replace any of them, and LookupData's source constructor turns
 * the result back into a new read-only instance. The task objects themselves are shared, not
 * rebuilt.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using CentralServer;

namespace Garvanex.Data;

public class LookupDataSource {
  /// <summary>
  /// Throws NullReferenceException for a null lookupData, unlike LookupData's constructor, which
  /// accepts a null source.
  /// </summary>
  public LookupDataSource(LookupData lookupData) {
    DefaultResourceSortOrderTask = lookupData.DefaultResourceSortOrderTask;
    PermissionsByRecipientIdLookupTask = lookupData.PermissionsByRecipientIdLookupTask;
    PermissionsByResourceIdLookupTask = lookupData.PermissionsByResourceIdLookupTask;
    RelationsByParentIdLookupTask = lookupData.RelationsByParentIdLookupTask;
    RelationsByChildIdLookupTask = lookupData.RelationsByChildIdLookupTask;
    UserFolderRelationsByUserIdLookupTask = lookupData.UserFolderRelationsByUserIdLookupTask;
    UserFolderRelationsByFolderIdLookupTask = lookupData.UserFolderRelationsByFolderIdLookupTask;
    ResourceFolderRelationsByResourceIdLookupTask = lookupData.ResourceFolderRelationsByResourceIdLookupTask;
  }

  /// <summary>
  /// Assigning null here makes the matching LookupData Get method return null.
  /// </summary>
  public Task<IReadOnlyDictionary<int, int>> DefaultResourceSortOrderTask { get; set; }
  public Task<ILookup<int, Permission>> PermissionsByRecipientIdLookupTask { get; set; }
  public Task<ILookup<int, Permission>> PermissionsByResourceIdLookupTask { get; set; }
  public Task<ILookup<int, Relation>> RelationsByParentIdLookupTask { get; set; }
  public Task<ILookup<int, Relation>> RelationsByChildIdLookupTask { get; set; }
  public Task<ILookup<int, UserFolderRelation>> UserFolderRelationsByUserIdLookupTask { get; set; }
  public Task<ILookup<int, UserFolderRelation>> UserFolderRelationsByFolderIdLookupTask { get; set; }
  public Task<ILookup<int, ResourceFolderRelation>> ResourceFolderRelationsByResourceIdLookupTask { get; set; }
}
