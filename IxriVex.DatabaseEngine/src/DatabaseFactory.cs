/*
 * Picks the versioned factory that matches a database format version and builds an IDatabase from
 * it. Creation takes the version from the caller, while opening reads it from an existing file's
 * header and uses CurrentVersion when no file exists. Versions other than 39 and 40 raise
 * InvalidOperationException.
 */
using System;
using System.Text;
using IxriVex.DatabaseEngine.Infrastructure;

namespace IxriVex.DatabaseEngine;

/// <summary>
/// When the database format changes, you need to create a new version number and implement a DirectDataDatabase
/// </summary>
public static class DatabaseFactory
{
    public static readonly long CurrentVersion = 40;

    public static IDatabase CreateDatabase(string path, long version)
    {
        // A null path is passed on to the factory as an empty string.
        path ??= string.Empty;
        // A version of zero or less means the current one, so CreateDatabase(p, 0) builds a
        // version 40 database.
        if (version <= 0)
            version = CurrentVersion;

        switch (version)
        {
            case 39:
                return V39.Factory.CreateDatabase(path, false);
            case 40:
                return V40.Factory.CreateDatabase(path, false);
            default:
                throw new InvalidOperationException($"Unsupported database version {version}");
        }
    }

    public static IDatabase OpenDatabase(string path = null, bool readOnly = false)
    {
        var filePath = path ?? string.Empty;
        long version = CurrentVersion;
        if (System.IO.File.Exists(filePath))
            version = ReadDatabaseVersion(filePath);
        // Zero here comes only from ReadDatabaseVersion finding a wrong marker.
        if (version == 0)
            throw new InvalidOperationException($"Failed to read database version");
        switch (version)
        {
            case 39:
                return V39.Factory.CreateDatabase(path, readOnly);
            case 40:
                return V40.Factory.CreateDatabase(path, readOnly);
            default:
                throw new InvalidOperationException($"Unsupported database version {version}");
        }
    }

    public static long ReadDatabaseVersion(string path)
    {
        using var fs = new System.IO.FileStream(path, System.IO.FileMode.Open, System.IO.FileAccess.Read, System.IO.FileShare.Read);
        // Header layout: 8 skipped bytes, a 4-byte ASCII marker at offset 8, then a 64-bit version
        // at offset 12, read in the machine's byte order.
        fs.Seek(8, System.IO.SeekOrigin.Begin);
        var buffer = new byte[12];
        fs.Read(buffer, 0, 12);
        if (Encoding.ASCII.GetString(buffer, 0, 4) != "DUCK")
            return 0;
        return BitConverter.ToInt64(buffer, 4);
    }
}
