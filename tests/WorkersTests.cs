/*
 * Runs Workers.Start against local timing feeds and an FTP server, then checks the per-lap CSV
 * files written into the row's Path folder. Each file holds the lines for one lap, with car
 * numbers replaced from the shared list. The tests also check when Play, LoopEnd and LastGoodLap
 * change.
 */
using System.Collections.Generic;
using System.IO;
using UniversalTimingClient.Managers;
using UniversalTimingClient.Model;
using UniversalTimingClient.Models;
using UniversalTimingClient.Utility;
using Xunit;

namespace UniversalTimingClient.Tests
{
    public class WorkersTests
    {
        private static readonly List<Car> cars = new List<Car> { new Car { Number = "7", Replacement = "Team Seven" } };

        /// <summary>
        /// Writes the feed contents to a file in a fresh temp folder and returns its path for
        /// Servers.Feed.
        /// </summary>
        private static string Records(string text)
        {
            var file = Path.Combine(Servers.TempFolder(), "records.txt");
            File.WriteAllText(file, text);
            return file;
        }

        [Fact]
        public void AlkamelWritesOneFilePerLapWithCarsReplacedUntilStopped()
        {
            var records = Records("Lap;Car;Time\n1;7;1:40.1\n1;8;1:41.2\n2;7;1:39.9\n3;8;1:42.0\n");
            var connectors = new Connectors();
            var row = Servers.Row(connectors, Connector.Alkamel, Servers.Feed(records, "user", "secret"));

            Workers.Start(row, cars, connectors);
            // Car 7 becomes "Team Seven" and car 8 is unchanged. The header line yields no file,
            // so laps 1, 2 and 3 give exactly three files.
            Assert.Equal(new[] { "1;Team Seven;1:40.1", "1;8;1:41.2" }, File.ReadAllLines(Path.Combine(row.Path, "1.csv")));
            Assert.Equal(new[] { "3;8;1:42.0" }, File.ReadAllLines(Path.Combine(row.Path, "3.csv")));
            Assert.Equal(3, Directory.GetFiles(row.Path).Length);
            // Lap 3 is the highest lap seen, yet LastGoodLap is 2, one below it.
            Assert.Equal(2, row.LastGoodLap);
            Assert.False(row.LoopEnd);

            // Adding lines for laps 3 and 4 raises LastGoodLap to 3, and 3.csv is rewritten with
            // both of its lines.
            File.AppendAllText(records, "3;7;1:38.0\n4;7;1:37.5\n");
            Assert.True(Servers.WaitFor(() => row.LastGoodLap == 3));
            Assert.Equal(new[] { "3;8;1:42.0", "3;Team Seven;1:38.0" }, File.ReadAllLines(Path.Combine(row.Path, "3.csv")));

            row.Play = false;
            // Clearing Play makes the worker end and set LoopEnd.
            Assert.True(Servers.WaitFor(() => row.LoopEnd));
            connectors.Remove(row);
        }

        [Fact]
        public void RefusedLoginThrowsAndStopsTheRow()
        {
            var connectors = new Connectors();
            // The feed expects a different password from the row's, so the login is refused.
            var row = Servers.Row(connectors, Connector.Alkamel, Servers.Feed(Records("1;7;1:40.1\n"), "user", "other"));

            Assert.Throws<AlkamelException>(() => Workers.Start(row, cars, connectors));
            // After the throw, Play is cleared, LoopEnd is set and no file has been written.
            Assert.Equal((false, true), (row.Play, row.LoopEnd));
            Assert.Empty(Directory.GetFiles(row.Path));
            connectors.Remove(row);
        }

        [Fact]
        public void HHRewritesTheLapsAboveALowerLastGoodLapAndEndsWhenDeleted()
        {
            var connectors = new Connectors();
            var row = Servers.Row(connectors, Connector.HH, Servers.Feed(Records("1;7;1:40.1\n2;8;1:41.2\n3;8;1:42.0\n")), null, null);

            Workers.Start(row, cars, connectors);
            Assert.Equal(new[] { "2;8;1:41.2" }, File.ReadAllLines(Path.Combine(row.Path, "2.csv")));
            File.Delete(Path.Combine(row.Path, "1.csv"));
            File.Delete(Path.Combine(row.Path, "2.csv"));

            connectors.GetList();
            // This sets LastGoodLap on the reloaded object in list, not on row. After that, lap 2,
            // which is above 1, is written again, but lap 1 is not.
            connectors.list.Find(c => c.Id == row.Id).LastGoodLap = 1;
            Assert.True(Servers.WaitFor(() => File.Exists(Path.Combine(row.Path, "2.csv"))));
            Assert.False(File.Exists(Path.Combine(row.Path, "1.csv")));

            // Deleting the row and reloading list ends the worker, which shows as LoopEnd on the
            // original object.
            connectors.Remove(row);
            connectors.GetList();
            Assert.True(Servers.WaitFor(() => row.LoopEnd));
        }

        [Fact]
        public void SwissWritesTheLapsOfTheSessionFilesInNameOrder()
        {
            using var server = new FtpServer();
            server.Folder("Monza/GT/Race 1");
            // b.txt is written before a.txt, but the output shows the files are read in name
            // order: a's lap 1, then b's lap 2.
            File.WriteAllText(Path.Combine(server.Root, "Monza/GT/Race 1/b.txt"), "2;7;1:39.9\n");
            File.WriteAllText(Path.Combine(server.Root, "Monza/GT/Race 1/a.txt"), "1;7;1:40.1\n1;8;1:41.2\n");
            var connectors = new Connectors();
            var row = Servers.Row(connectors, Connector.SWISS, server.Port);
            row.Event = "Monza";
            row.Championship = "GT";
            row.Session = "Race 1";

            Workers.Start(row, cars, connectors);
            Assert.Equal(new[] { "1;Team Seven;1:40.1", "1;8;1:41.2" }, File.ReadAllLines(Path.Combine(row.Path, "1.csv")));
            Assert.Equal(new[] { "2;Team Seven;1:39.9" }, File.ReadAllLines(Path.Combine(row.Path, "2.csv")));
            row.Play = false;
            connectors.Remove(row);
        }
    }
}
