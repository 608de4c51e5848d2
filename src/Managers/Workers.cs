using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using FluentFTP;
using UniversalTimingClient.Model;
using UniversalTimingClient.Models;
using UniversalTimingClient.Utility;

namespace UniversalTimingClient.Managers
{
    /// <summary>
    /// Reads a connection's timing records and writes them into its folder, one file per lap.
    /// </summary>
    public static class Workers
    {
        /// <summary>
        /// Runs the first pass at once: when it fails the row is stopped and the failure thrown.
        /// Then a pass runs about once a second until the row, found by Id in the list, is stopped
        /// or gone, and LoopEnd is set true.
        /// </summary>
        public static void Start(Connection conn, List<Car> carsList, Connectors connectorsManager)
        {
            conn.LoopEnd = false;
            try
            {
                Pass(conn, conn, carsList);
            }
            catch (AlkamelException)
            {
                conn.Play = false;
                conn.LoopEnd = true;
                throw;
            }
            new Thread(() =>
            {
                Connection row;
                while (true)
                {
                    Thread.Sleep(1000);
                    row = connectorsManager.list.FirstOrDefault(c => c.Id == conn.Id);
                    if (row == null || !row.Play)
                        break;
                    try
                    {
                        Pass(conn, row, carsList);
                    }
                    catch (AlkamelException)
                    {
                        // Tried again on the next pass.
                    }
                }
                (row ?? conn).LoopEnd = true;
            }) { IsBackground = true }.Start();
        }

        /// <summary>
        /// Reads the records with the settings the worker was started with, and writes every lap
        /// above the row's LastGoodLap. The laps before the newest are complete.
        /// </summary>
        private static void Pass(Connection conn, Connection row, List<Car> carsList)
        {
            try
            {
                var laps = new SortedDictionary<int, List<string>>();
                foreach (var line in Read(conn))
                {
                    var fields = line.Split(';');
                    if (!int.TryParse(fields[0], out var lap))
                        continue;
                    var car = fields.Length > 1 ? carsList.FirstOrDefault(c => c.Number == fields[1]) : null;
                    if (car != null)
                        fields[1] = car.Replacement;
                    if (!laps.ContainsKey(lap))
                        laps[lap] = new List<string>();
                    laps[lap].Add(string.Join(";", fields));
                }
                foreach (var lap in laps.Where(l => l.Key > row.LastGoodLap))
                    File.WriteAllLines(Path.Combine(conn.Path, lap.Key + ".csv"), lap.Value);
                if (laps.Count > 0 && laps.Keys.Last() - 1 > row.LastGoodLap)
                    row.LastGoodLap = (short)(laps.Keys.Last() - 1);
            }
            catch (Exception ex) when (ex is not AlkamelException)
            {
                throw new AlkamelException(((Connector)conn.Type) + ": " + ex.Message, ex);
            }
        }

        /// <summary>
        /// All the records so far: SWISS from the files of the session's FTP folder in name order,
        /// Alkamel (after its login line) and HH from the answer of a TCP connection.
        /// </summary>
        private static List<string> Read(Connection conn)
        {
            var text = new StringBuilder();
            if (conn.Type == (int)Connector.SWISS)
            {
                using var ftp = Connectors.Ftp(conn);
                var files = ftp.GetListing("/" + conn.Event + "/" + conn.Championship + "/" + conn.Session)
                    .Where(i => i.Type == FtpObjectType.File).OrderBy(i => i.Name, StringComparer.Ordinal);
                foreach (var file in files)
                {
                    ftp.DownloadBytes(out var bytes, file.FullName);
                    text.Append(Encoding.UTF8.GetString(bytes)).Append('\n');
                }
            }
            else
            {
                using var client = new TcpClient(conn.Url, conn.Port);
                var stream = client.GetStream();
                if (conn.Type == (int)Connector.Alkamel)
                {
                    var login = Encoding.UTF8.GetBytes(conn.User + " " + conn.Password + "\n");
                    stream.Write(login, 0, login.Length);
                }
                text.Append(new StreamReader(stream).ReadToEnd());
            }
            var lines = text.ToString().Split('\n').Select(l => l.TrimEnd('\r')).Where(l => l != "").ToList();
            if (conn.Type == (int)Connector.Alkamel && lines.Count > 0 && lines[0].StartsWith("ERR"))
                throw new AlkamelException("Alkamel refused the connection: " + lines[0]);
            return lines;
        }
    }
}
