/*
 * Serves a folder tree over local FTP and walks it through the finder, one level per call. It also
 * checks that login and path failures surface as AlkamelException.
 */
using System.Linq;
using UniversalTimingClient.Managers;
using UniversalTimingClient.Models;
using UniversalTimingClient.Utility;
using Xunit;

namespace UniversalTimingClient.Tests
{
    public class FinderTests
    {
        [Fact]
        public void FinderListsEventsChampionshipsAndSessions()
        {
            using var server = new FtpServer();
            foreach (var folder in new[] { "Monza/GT/Race 1", "Monza/GT/Race 2", "Monza/F4/Race 1", "Imola/GT/Race 1" })
                server.Folder(folder);
            // A plain file at the root checks that only folders become events.
            System.IO.File.WriteAllText(System.IO.Path.Combine(server.Root, "readme.txt"), "not an event");
            var connectors = new Connectors();
            var conn = new Connection { Url = "127.0.0.1", Port = server.Port, User = "user", Password = "secret", Type = (int)Connector.SWISS };

            connectors.populateEventList(conn);
            // Sorting first means the assertions do not depend on the server's listing order.
            Assert.Equal(new[] { "Imola", "Monza" }, connectors.eventList.OrderBy(n => n));
            connectors.populateChampionshipList(conn, "Monza");
            Assert.Equal(new[] { "F4", "GT" }, connectors.championshipList.OrderBy(n => n));
            connectors.populateSessionList(conn, "Monza", "GT");
            Assert.Equal(new[] { "Race 1", "Race 2" }, connectors.sessionList.OrderBy(n => n));
        }

        [Fact]
        public void WrongPasswordOrMissingFolderThrowsAlkamelException()
        {
            using var server = new FtpServer();
            var conn = new Connection { Url = "127.0.0.1", Port = server.Port, User = "user", Password = "wrong", Type = (int)Connector.SWISS };
            // A refused login is wrapped, and the inner exception is kept.
            var ex = Assert.Throws<AlkamelException>(() => new Connectors().populateEventList(conn));
            Assert.NotNull(ex.InnerException);
            conn.Password = "secret";
            // With the right password, a folder that does not exist still ends in the same wrapped
            // exception.
            Assert.Throws<AlkamelException>(() => new Connectors().populateChampionshipList(conn, "Nowhere"));
        }
    }
}
