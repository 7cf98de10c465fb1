/*
 * Returns a process exit code: 2 with usage text when fewer than three arguments are given, else 0
 * after printing the created or opened database's version and runtime type.
 */
using System;
using IxriVex.DatabaseEngine;

namespace Garvanex.Example
{
    /// <summary>
    /// db create|open PATH [VERSION]: creates or opens a database file by format version.
    /// </summary>
    internal static class DbVerb
    {
        public static int Run(string[] args)
        {
            if (args.Length < 3)
            {
                Console.Error.WriteLine("usage: Garvanex.Example db create|open PATH [VERSION]");
                return 2;
            }

            var path = args[2];
            // Any word other than "create" opens.
            if (args[1] == "create")
            {
                // VERSION defaults to 0; a non-numeric one makes long.Parse throw.
                var version = args.Length > 3 ? long.Parse(args[3]) : 0;
                var created = DatabaseFactory.CreateDatabase(path, version);
                Console.WriteLine($"created {path}: version {DatabaseFactory.ReadDatabaseVersion(path)} ({created.GetType().FullName})");
                return 0;
            }

            // The cast throws InvalidCastException unless the opened database is a
            // DirectDataDatabase.
            var opened = (DirectDataDatabase)DatabaseFactory.OpenDatabase(path);
            Console.WriteLine($"opened {path}: version {opened.Version} ({opened.GetType().FullName})");
            return 0;
        }
    }
}
