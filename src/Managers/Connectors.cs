/*
 * Keeps the saved connection rows in memory and writes Add, Modify and Remove straight to the
 * connections table. Callers reload with GetList to see those writes, because none of them touches
 * list. Assigning conn or list raises PropertyChanged, but the three finder lists raise nothing.
 * The finder methods open a new FTP session per call and list only the folders at one level. Any
 * failure there comes back as an AlkamelException prefixed "SWISS: ".
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.SQLite;
using System.Linq;
using FluentFTP;
using UniversalTimingClient.Models;
using UniversalTimingClient.Utility;

namespace UniversalTimingClient.Managers
{
    /// <summary>
    /// The saved connections, the one being edited or started, and the session finder's lists.
    /// </summary>
    public class Connectors : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Public so other code can raise a change for any property name, including ones whose
        /// setters do not notify.
        /// </summary>
        public void PublicNotify(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        private Connection _conn;
        public Connection conn
        {
            get => _conn;
            set { _conn = value; PublicNotify("conn"); }
        }

        private List<Connection> _list = new List<Connection>();
        public List<Connection> list
        {
            get => _list;
            set { _list = value; PublicNotify("list"); }
        }

        public List<string> eventList { get; set; } = new List<string>();
        public List<string> championshipList { get; set; } = new List<string>();
        public List<string> sessionList { get; set; } = new List<string>();

        /// <summary>
        /// Reloads the rows from the database. Play, LoopEnd and LastGoodLap are carried over from
        /// the row with the same Id, so a running worker stays shown and controlled.
        /// </summary>
        public void GetList()
        {
            // Rows are collected in a new list and swapped in at the end, so list never holds a
            // half-read table.
            var rows = new List<Connection>();
            using var db = Database.Open();
            using var cmd = new SQLiteCommand("SELECT Id, Name, Url, User, Password, Port, Path, Type FROM connections", db);
            using var reader = cmd.ExecuteReader();
            while (reader.Read())
            {
                var row = new Connection
                {
                    Id = Convert.ToInt32(reader["Id"]),
                    Name = reader["Name"] as string,
                    Url = reader["Url"] as string,
                    User = reader["User"] as string,
                    Password = reader["Password"] as string,
                    Port = Convert.ToInt32(reader["Port"]),
                    Path = reader["Path"] as string,
                    Type = Convert.ToInt32(reader["Type"])
                };
                // The match is against the list from before this reload. A row deleted from the
                // table has no new counterpart, so its old object is simply dropped.
                var old = list.FirstOrDefault(c => c.Id == row.Id);
                if (old != null)
                {
                    // Only these three in-memory values are copied. Every stored column is
                    // re-read, so an unsaved edit such as a changed Url is lost on reload.
                    row.Play = old.Play;
                    row.LoopEnd = old.LoopEnd;
                    row.LastGoodLap = old.LastGoodLap;
                }
                rows.Add(row);
            }
            // Going through the setter raises PropertyChanged for "list".
            list = rows;
        }

        public void Add(Connection connection)
        {
            // Id is not inserted, so the database assigns it and the passed object keeps its old
            // Id; a caller needing the new Id must reload and find the row.
            Execute("INSERT INTO connections (Name, Url, User, Password, Port, Path, Type) VALUES (@Name, @Url, @User, @Password, @Port, @Path, @Type)", connection);
        }

        public void Modify(Connection connection)
        {
            Execute("UPDATE connections SET Name = @Name, Url = @Url, User = @User, Password = @Password, Port = @Port, Path = @Path, Type = @Type WHERE Id = @Id", connection);
        }

        public void Remove(Connection connection)
        {
            Execute("DELETE FROM connections WHERE Id = @Id", connection);
        }

        /// <summary>
        /// Binds every field under its column name, so all three statements share one helper and
        /// each uses only the names it refers to.
        /// </summary>
        private static void Execute(string sql, Connection connection)
        {
            using var db = Database.Open();
            using var cmd = new SQLiteCommand(sql, db);
            cmd.Parameters.AddWithValue("@Id", connection.Id);
            cmd.Parameters.AddWithValue("@Name", connection.Name);
            cmd.Parameters.AddWithValue("@Url", connection.Url);
            cmd.Parameters.AddWithValue("@User", connection.User);
            cmd.Parameters.AddWithValue("@Password", connection.Password);
            cmd.Parameters.AddWithValue("@Port", connection.Port);
            cmd.Parameters.AddWithValue("@Path", connection.Path);
            cmd.Parameters.AddWithValue("@Type", connection.Type);
            cmd.ExecuteNonQuery();
        }

        /// <summary>
        /// Replaces the finder's three lists with new empty ones.
        /// </summary>
        public void clearAllList()
        {
            // New lists are created rather than cleared, so a reference taken earlier keeps its
            // old items; nothing is notified.
            eventList = new List<string>();
            championshipList = new List<string>();
            sessionList = new List<string>();
        }

        // SWISS: events are the folders at the root of the FTP server, championships the folders
        // in /Event, sessions the folders in /Event/Championship.
        public void populateEventList(Connection connection)
        {
            // Each level is a path built from the names chosen above it. For example, event
            // "Monza" and championship "GT" give "/Monza/GT".
            eventList = Folders(connection, "/");
        }

        public void populateChampionshipList(Connection connection, string eventName)
        {
            championshipList = Folders(connection, "/" + eventName);
        }

        public void populateSessionList(Connection connection, string eventName, string championship)
        {
            sessionList = Folders(connection, "/" + eventName + "/" + championship);
        }

        /// <summary>
        /// A client logged in to the connection's SWISS FTP server.
        /// </summary>
        internal static FtpClient Ftp(Connection connection)
        {
            // The caller owns the connected client and must dispose it.
            var ftp = new FtpClient(connection.Url, connection.User, connection.Password, connection.Port);
            ftp.Connect();
            return ftp;
        }

        private static List<string> Folders(Connection connection, string path)
        {
            try
            {
                // Connecting happens inside the try, so a refused login is wrapped the same way as
                // a failed listing.
                using var ftp = Ftp(connection);
                // Files are filtered out and only bare folder names are returned, in the server's
                // listing order.
                return ftp.GetListing(path).Where(i => i.Type == FtpObjectType.Directory).Select(i => i.Name).ToList();
            }
            catch (Exception ex)
            {
                // The original exception is kept as the inner exception.
                throw new AlkamelException("SWISS: " + ex.Message, ex);
            }
        }
    }
}
