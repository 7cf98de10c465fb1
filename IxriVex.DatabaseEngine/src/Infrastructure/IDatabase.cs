namespace IxriVex.DatabaseEngine.Infrastructure;

/// <summary>
/// A database of one format version.
/// </summary>
public interface IDatabase
{
}
