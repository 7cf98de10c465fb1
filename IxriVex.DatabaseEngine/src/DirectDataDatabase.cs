using System;
using System.IO;
using System.Text;
using IxriVex.DatabaseEngine.Infrastructure;

namespace IxriVex.DatabaseEngine;

/// <summary>
/// A database file of one format version: the header carries "DUCK" at offset 8 and the version at offset 12.
/// </summary>
public class DirectDataDatabase : IDatabase
{
    /// <summary>Opens the database file, creating it with the header of the version when it does not exist.</summary>
    /// <param name="path">The file path; null or empty for a database without a file.</param>
    /// <param name="version">The format version.</param>
    /// <param name="readOnly">When true, nothing is written.</param>
    public DirectDataDatabase(string path, long version, bool readOnly)
    {
        Path = path;
        Version = version;
        ReadOnly = readOnly;
        // Existing files are never rewritten, and read-only or file-less databases write nothing.
        if (readOnly || string.IsNullOrEmpty(path) || File.Exists(path))
            return;

        // 20 bytes: 8 bytes of zeros, then the 4-byte marker at 8, then the 8-byte version at 12.
        var header = new byte[20];
        Encoding.ASCII.GetBytes("DUCK", 0, 4, header, 8);
        BitConverter.GetBytes(version).CopyTo(header, 12);
        File.WriteAllBytes(path, header);
    }

    /// <summary>The file path.</summary>
    public string Path { get; }

    /// <summary>The format version.</summary>
    public long Version { get; }

    /// <summary>Whether the database was opened read-only.</summary>
    public bool ReadOnly { get; }
}
