/*
 * Every Open creates a new connection to one SQLite file in the program's base directory. Each
 * open then runs CREATE TABLE IF NOT EXISTS for both tables, so no separate setup step is needed
 * before the first query.
 */
using System;
using System.Data.SQLite;
using System.IO;

namespace UniversalTimingClient.Managers
{
    /// <summary>
    /// The one SQLite file beside the program; its tables are created when missing.
    /// </summary>
    public static class Database
    {
        public static readonly string File = Path.Combine(AppContext.BaseDirectory, "UniversalTimingClient.sqlite");

        public static SQLiteConnection Open()
        {
            var db = new SQLiteConnection("Data Source=" + File);
            db.Open();
            using var cmd = new SQLiteCommand(
                "CREATE TABLE IF NOT EXISTS connections (Id INTEGER PRIMARY KEY AUTOINCREMENT, Name TEXT, Url TEXT, User TEXT, Password TEXT, Port INTEGER, Path TEXT, Type INTEGER);" +
                "CREATE TABLE IF NOT EXISTS cars (Number TEXT PRIMARY KEY, Replacement TEXT);", db);
            cmd.ExecuteNonQuery();
            // The caller owns the open connection and disposes it; every caller here does so with
            // using.
            return db;
        }
    }
}
