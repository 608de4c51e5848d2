/*
 * Runs Connectors and CarsReplace against the real database file rather than a mock. The tests
 * check that a saved row survives a modify and reload and disappears after removal. They also
 * check that a reload keeps only the worker fields of an in-memory row, and that a car replacement
 * written directly to the table is read back.
 */
using System.Collections.Generic;
using System.Data.SQLite;
using System.Linq;
using UniversalTimingClient.Managers;
using UniversalTimingClient.Models;
using Xunit;

namespace UniversalTimingClient.Tests
{
    public class ConnectorsTests
    {
        [Fact]
        public void ConnectionIsAddedListedModifiedAndRemoved()
        {
            var connectors = new Connectors();
            // Null user and password are stored as nulls and read back as null.
            var row = Servers.Row(connectors, Connector.HH, 24689, null, null);
            Assert.Equal("127.0.0.1", row.Url);
            Assert.Null(row.User);

            row.Url = "timing.local";
            row.Port = 24690;
            // Modify changes only the table, so GetList is needed before the new values can be
            // seen in list.
            connectors.Modify(row);
            connectors.GetList();
            var changed = connectors.list.Single(c => c.Id == row.Id);
            Assert.Equal(("timing.local", 24690, (int)Connector.HH), (changed.Url, changed.Port, changed.Type));

            connectors.Remove(changed);
            connectors.GetList();
            Assert.DoesNotContain(connectors.list, c => c.Id == row.Id);
        }

        [Fact]
        public void GetListKeepsWorkerStateButDropsUnsavedEdits()
        {
            var connectors = new Connectors();
            var row = Servers.Row(connectors, Connector.Alkamel, 1);
            row.LoopEnd = false;
            row.LastGoodLap = 12;
            row.Url = "unsaved";

            connectors.GetList();
            var reloaded = connectors.list.Single(c => c.Id == row.Id);
            // GetList builds new objects. Play (set by Row), LoopEnd and LastGoodLap come from the
            // old object, while Url reverts to the stored value.
            Assert.NotSame(row, reloaded);
            Assert.Equal((true, false, (short)12, "127.0.0.1"), (reloaded.Play, reloaded.LoopEnd, reloaded.LastGoodLap, reloaded.Url));
            connectors.Remove(row);
        }

        [Fact]
        public void SavedCarReplacementIsLoaded()
        {
            // INSERT OR REPLACE keeps the test repeatable, because Number is the table's primary
            // key and a second run would otherwise collide.
            using (var db = Database.Open())
            using (var cmd = new SQLiteCommand("INSERT OR REPLACE INTO cars (Number, Replacement) VALUES (@Number, @Replacement)", db))
            {
                cmd.Parameters.AddWithValue("@Number", "77");
                cmd.Parameters.AddWithValue("@Replacement", "Team 77");
                cmd.ExecuteNonQuery();
            }
            var cars = new CarsReplace();
            cars.GetList();
            Assert.Equal("Team 77", cars.carsList.Single(c => c.Number == "77").Replacement);
        }
    }
}
