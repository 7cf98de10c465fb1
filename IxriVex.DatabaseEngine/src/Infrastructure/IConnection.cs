namespace IxriVex.DatabaseEngine.Infrastructure;

/// <summary>
/// A connection to the database.
/// </summary>
public interface IConnection
{
    /// <summary>Begins a transaction.</summary>
    void BeginTransaction();

    /// <summary>Commits the current transaction.</summary>
    void Commit();

    /// <summary>Rolls back the current transaction.</summary>
    void Rollback();
}
