/*
 * Migrates a user profile attached to the resource in ResourceId. The profile is not selectable on
 * its own. It counts as migratable only when that resource's migration also does.
 */
using CentralServer;

namespace Garvanex.Migration.Migrations
{
  /// <inheritdoc/>
  public class UserProfileMigration : Migration<UserProfile>
  {
    /// <inheritdoc />
    static UserProfileMigration()
    {
      RegisterParent(x => x.ResourceId, typeof(IResource));

      // The predicate is true for a dependency whose MigrationAction is Add, and false for any
      // other action.
      RegisterDependency(x => x.ResourceId, typeof(IResource), true, true, source =>
      {
        if (source.MigrationAction == MigrationAction.Add)
          return true;
        return false;
      });
    }

    /// <inheritdoc />
    public UserProfileMigration(UserProfile source) : base(source)
    {
      IsSelectable = false;
    }

    /// <inheritdoc />
    public override bool IsMigratable
    {
      get
      {
        // Both checks must pass. The resource's migration is read with the indexer, not
        // TryGetValue, so an entry for ResourceId is expected to exist.
        return base.IsMigratable && Context.MigrationData.MigrationResourceMap[Source.ResourceId].IsMigratable;
      }
    }
  }
}
