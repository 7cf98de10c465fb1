/*
 * Migrates a UserCalendar with no registered parent or dependency, and finds the existing object
 * to merge into by title.
 */
using CentralServer;

namespace Garvanex.Migration.Migrations
{
  /// <inheritdoc/>
  public class UserCalendarMigration : ResourceMigration<UserCalendar>
  {
    /// <inheritdoc />
    public UserCalendarMigration(UserCalendar source) : base(source)
    {
    }

    /// <inheritdoc />
    protected override ICSObject GetMergeTarget()
    {
      return GetMergeTargetByTitle();
    }
  }
}
