using IxriVex.DatabaseEngine.Infrastructure;

namespace IxriVex.DatabaseEngine.V39;

/// <summary>
/// Creates the databases of format version 39.
/// </summary>
public static class Factory
{
    /// <summary>
    /// Always passes version 39 to the shared file format.
    /// </summary>
    public static IDatabase CreateDatabase(string path, bool readOnly) => new DirectDataDatabase(path, 39, readOnly);
}
