/*
 * Holds eight lookup tables, each wrapped in a task, so a caller may supply tables that are still
 * being computed. Each Get method blocks on its task's Result and returns null when that task was
 * never supplied. A faulted task rethrows its error, wrapped in an AggregateException, at that
 * point. LookupDataSource carries the same tasks in settable form, so callers can swap some of
 * them and build a new instance.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using CentralServer;

namespace Garvanex.Data;

public class LookupData {
  /// <summary>
  /// Any argument may be null; the matching Get method then returns null instead of blocking.
  /// </summary>
  public LookupData(Task<IReadOnlyDictionary<int, int>> defaultResourceSortOrderTask,
                    Task<ILookup<int, Relation>> relationsByParentIdLookupTask,
                    Task<ILookup<int, Relation>> relationsByChildIdLookupTask,
                    Task<ILookup<int, Permission>> permissionsByRecipientIdLookupTask,
                    Task<ILookup<int, Permission>> permissionsByResourceIdLookupTask,
                    Task<ILookup<int, UserFolderRelation>> userFolderRelationsByUserIdLookupTask,
                    Task<ILookup<int, UserFolderRelation>> userFolderRelationsByFolderIdLookupTask,
                    Task<ILookup<int, ResourceFolderRelation>> resourceFolderRelationsByResourceIdLookupTask) {
    DefaultResourceSortOrderTask = defaultResourceSortOrderTask;
    RelationsByParentIdLookupTask = relationsByParentIdLookupTask;
    RelationsByChildIdLookupTask = relationsByChildIdLookupTask;
    PermissionsByRecipientIdLookupTask = permissionsByRecipientIdLookupTask;
    PermissionsByResourceIdLookupTask = permissionsByResourceIdLookupTask;
    UserFolderRelationsByUserIdLookupTask = userFolderRelationsByUserIdLookupTask;
    UserFolderRelationsByFolderIdLookupTask = userFolderRelationsByFolderIdLookupTask;
    ResourceFolderRelationsByResourceIdLookupTask = resourceFolderRelationsByResourceIdLookupTask;
  }

  /// <summary>
  /// A null source gives an instance in which every task, and so every Get result, is null.
  /// </summary>
  public LookupData(LookupDataSource source)
      : this(source?.DefaultResourceSortOrderTask,
             source?.RelationsByParentIdLookupTask,
             source?.RelationsByChildIdLookupTask,
             source?.PermissionsByRecipientIdLookupTask,
             source?.PermissionsByResourceIdLookupTask,
             source?.UserFolderRelationsByUserIdLookupTask,
             source?.UserFolderRelationsByFolderIdLookupTask,
             source?.ResourceFolderRelationsByResourceIdLookupTask) {
  }

  public Task<ILookup<int, ResourceFolderRelation>> ResourceFolderRelationsByResourceIdLookupTask { get; }

  public Task<IReadOnlyDictionary<int, int>> DefaultResourceSortOrderTask { get; }
  public Task<ILookup<int, Permission>> PermissionsByRecipientIdLookupTask { get; }
  public Task<ILookup<int, Permission>> PermissionsByResourceIdLookupTask { get; }
  public Task<ILookup<int, Relation>> RelationsByParentIdLookupTask { get; }
  public Task<ILookup<int, Relation>> RelationsByChildIdLookupTask { get; }
  public Task<ILookup<int, UserFolderRelation>> UserFolderRelationsByUserIdLookupTask { get; }
  public Task<ILookup<int, UserFolderRelation>> UserFolderRelationsByFolderIdLookupTask { get; }

  /// <summary>
  /// Waits synchronously on the calling thread until the task completes; repeated calls return the
  /// same finished result without recomputing it.
  /// </summary>
  public IReadOnlyDictionary<int, int> GetDefaultResourceSortOrder() {
    return DefaultResourceSortOrderTask?.Result;
  }

  public ILookup<int, Permission> GetPermissionsByRecipientIdLookup() {
    return PermissionsByRecipientIdLookupTask?.Result;
  }

  public ILookup<int, Permission> GetPermissionsByResourceIdLookup() {
    return PermissionsByResourceIdLookupTask?.Result;
  }

  public ILookup<int, Relation> GetRelationsByChildIdLookup() {
    return RelationsByChildIdLookupTask?.Result;
  }

  /// <summary>
  /// The returned ILookup gives an empty sequence for an absent key, so LookupDataHelpers can index
  /// it with any resource id without a check.
  /// </summary>
  public ILookup<int, Relation> GetRelationsByParentIdLookup() {
    return RelationsByParentIdLookupTask?.Result;
  }

  public ILookup<int, UserFolderRelation> GetUserFolderRelationsByFolderIdLookup() {
    return UserFolderRelationsByFolderIdLookupTask?.Result;
  }

  public ILookup<int, UserFolderRelation> GetUserFolderRelationsByUserIdLookup() {
    return UserFolderRelationsByUserIdLookupTask?.Result;
  }

  public ILookup<int, ResourceFolderRelation> GetResourceFolderRelationsByResourceIdLookup() {
    return ResourceFolderRelationsByResourceIdLookupTask?.Result;
  }
}
