using CentralServer;

namespace Garvanex.Migration.Migrations
{
  /// <inheritdoc/>
  public class TimeSeriesDatabaseMigration : ResourceMigration<TimeSeriesDatabase>
  {
    /// <inheritdoc />
    static TimeSeriesDatabaseMigration()
    {
    }

    /// <inheritdoc />
    public TimeSeriesDatabaseMigration(TimeSeriesDatabase source) : base(source)
    {
    }
  }
}
