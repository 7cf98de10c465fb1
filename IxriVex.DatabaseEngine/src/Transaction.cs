using System;
using IxriVex.DatabaseEngine.Infrastructure;

namespace IxriVex.DatabaseEngine;

/// <summary>
/// Represents a transaction in the database.
/// </summary>
public class Transaction : IDisposable
{
    private readonly IConnection _connection;
    private bool _disposed;
    /// <summary>
    /// Null until Commit or Rollback returns; true after a commit, false after a rollback.
    /// </summary>
    private bool? _result;

    /// <summary>Initializes a new instance of the <see cref="Transaction"/> class.</summary>
    /// <param name="connection">The connection to the database.</param>
    public Transaction(IConnection connection)
    {
        _connection = connection;
        _connection.BeginTransaction();
    }

    /// <summary>Disposes the transaction.</summary>
    public void Dispose()
    {
        if (_disposed)
            return;
        // This is set before rolling back, so a later Dispose returns early even if Rollback
        // throws.
        _disposed = true;

        // Only an unresolved transaction is rolled back. If Commit threw, _result is still null,
        // so disposal rolls back.
        if (!_result.HasValue)
            Rollback();
    }

    /// <summary>Commits the transaction.</summary>
    public void Commit()
    {
        _connection.Commit();
        _result = true;
    }

    /// <summary>Rolls back the transaction.</summary>
    public void Rollback()
    {
        _connection.Rollback();
        _result = false;
    }
}
