/*
 * Checks DatabaseFactory: the version header it writes, how it reads the version back, opening
 * existing, headerless and missing files, and the begin/commit/rollback order kept by Transaction.
 * Each test instance works in its own temporary directory, which Dispose deletes with all its
 * contents.
 */
using System;
using System.Collections.Generic;
using System.IO;
using IxriVex.DatabaseEngine;
using IxriVex.DatabaseEngine.Infrastructure;
using Xunit;

namespace Garvanex.Tests.DatabaseEngine
{
    public class DatabaseFactoryTests : IDisposable
    {
        private readonly string _dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"))).FullName;

        public void Dispose() => Directory.Delete(_dir, true);

        [Theory]
        [InlineData(39, 39)]
        [InlineData(0, 40)]
        public void CreateDatabase_WritesTheHeaderOfTheVersion(long asked, long written)
        {
            var path = Path.Combine(_dir, "a.db");
            DatabaseFactory.CreateDatabase(path, asked);
            Assert.Equal(written, DatabaseFactory.ReadDatabaseVersion(path));
        }

        [Fact]
        public void CreateDatabase_UnsupportedVersion_Throws()
        {
            // 41 is refused, and the message names the refused version.
            var ex = Assert.Throws<InvalidOperationException>(() => DatabaseFactory.CreateDatabase(Path.Combine(_dir, "b.db"), 41));
            Assert.Equal("Unsupported database version 41", ex.Message);
        }

        [Fact]
        public void OpenDatabase_ReadsTheVersionAndKeepsTheFile()
        {
            var path = Path.Combine(_dir, "c.db");
            DatabaseFactory.CreateDatabase(path, 39);
            var before = File.ReadAllBytes(path);

            var db = (DirectDataDatabase)DatabaseFactory.OpenDatabase(path, true);

            Assert.Equal(39, db.Version);
            // Opening with true leaves the file's bytes unchanged.
            Assert.Equal(before, File.ReadAllBytes(path));
        }

        [Fact]
        public void OpenDatabase_WithoutHeader_Fails_AndMissingFileIsCurrentVersion()
        {
            var path = Path.Combine(_dir, "d.db");
            File.WriteAllText(path, "not a database file");
            // ReadDatabaseVersion reports 0 for a file without a header, whereas OpenDatabase
            // throws for the same file.
            Assert.Equal(0, DatabaseFactory.ReadDatabaseVersion(path));
            Assert.Equal("Failed to read database version", Assert.Throws<InvalidOperationException>(() => DatabaseFactory.OpenDatabase(path)).Message);

            // A file that does not exist opens as a database of CurrentVersion.
            var missing = (DirectDataDatabase)DatabaseFactory.OpenDatabase(Path.Combine(_dir, "none.db"), true);
            Assert.Equal(DatabaseFactory.CurrentVersion, missing.Version);
        }

        /// <summary>
        /// Records each call in order, so the tests can check the exact sequence a Transaction
        /// issues.
        /// </summary>
        private class Connection : IConnection
        {
            public readonly List<string> Calls = new List<string>();
            public void BeginTransaction() => Calls.Add("begin");
            public void Commit() => Calls.Add("commit");
            public void Rollback() => Calls.Add("rollback");
        }

        [Fact]
        public void Transaction_CommitsOnce_RollsBackOnlyWhenNeitherRan()
        {
            var committed = new Connection();
            // The constructor begins the transaction. After Commit, leaving the using block adds
            // no rollback.
            using (var t = new Transaction(committed))
                t.Commit();
            Assert.Equal(new[] { "begin", "commit" }, committed.Calls);

            var abandoned = new Connection();
            // Disposing without Commit or Rollback rolls back.
            new Transaction(abandoned).Dispose();
            Assert.Equal(new[] { "begin", "rollback" }, abandoned.Calls);

            var rolledBack = new Connection();
            var r = new Transaction(rolledBack);
            r.Rollback();
            r.Dispose();
            r.Dispose();
            // After an explicit Rollback, disposing twice adds nothing more: only one rollback in
            // total.
            Assert.Equal(new[] { "begin", "rollback" }, rolledBack.Calls);
        }
    }
}
