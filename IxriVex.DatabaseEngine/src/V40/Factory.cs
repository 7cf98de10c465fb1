using IxriVex.DatabaseEngine.Infrastructure;

namespace IxriVex.DatabaseEngine.V40;

/// <summary>
/// Creates the databases of format version 40.
/// </summary>
public static class Factory
{
    /// <summary>
    /// Always passes version 40 to the shared file format.
    /// </summary>
    public static IDatabase CreateDatabase(string path, bool readOnly) => new DirectDataDatabase(path, 40, readOnly);
}
