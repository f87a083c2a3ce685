using System;
using System.Data.SQLite;
using System.IO;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>
    /// Creates a fresh database from the shipped SQL file in a folder of its own and points
    /// the DomainDbContext connection string (|DataDirectory|) at it.
    /// </summary>
    public static class TestDatabase
    {
        public static void Create(string extraSql = "")
        {
            var dir = Path.Combine(Path.GetTempPath(), "domain-tests", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            AppDomain.CurrentDomain.SetData("DataDirectory", dir + Path.DirectorySeparatorChar);
            using (var connection = new SQLiteConnection("Data Source=" + Path.Combine(dir, "Domain.sqlite")))
            using (var command = connection.CreateCommand())
            {
                connection.Open();
                command.CommandText = File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Domain.sql")) + extraSql;
                command.ExecuteNonQuery();
            }
        }
    }
}
