/*
 * Test helpers. Servers gives each test its own temp folder, free port and local timing feed, and
 * creates rows the way the application saves them. FtpServer runs pyftpdlib over a temp folder for
 * as long as the object lives.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using UniversalTimingClient.Managers;
using UniversalTimingClient.Models;

namespace UniversalTimingClient.Tests
{
    /// <summary>
    /// The timing systems' stand-ins on free local ports, and rows saved through Connectors.
    /// </summary>
    static class Servers
    {
        public static string TempFolder()
        {
            var folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            Directory.CreateDirectory(folder);
            return folder;
        }

        /// <summary>
        /// Port 0 makes the OS choose a free port. The listener is stopped so that another process
        /// can bind the returned number.
        /// </summary>
        public static int FreePort()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        /// <summary>The Alkamel/HH stand-in serving the file, in this process.</summary>
        public static int Feed(string file, string user = null, string password = null)
        {
            // This listener stays open and passes to a background thread, so the port is already
            // accepting when it is returned and the thread does not keep the test process alive.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            new Thread(() => TimingFeed.Serve(listener, file, user, password)) { IsBackground = true }.Start();
            return ((IPEndPoint)listener.LocalEndpoint).Port;
        }

        /// <summary>A row saved and listed by Connectors, started as the view starts it.</summary>
        public static Connection Row(Connectors connectors, Connector type, int port, string user = "user", string password = "secret")
        {
            // A unique name is the only way to find the new row, because Add does not return its
            // Id.
            var name = Guid.NewGuid().ToString();
            // A fresh temp folder as Path gives each row its own empty output directory.
            connectors.Add(new Connection { Name = name, Url = "127.0.0.1", User = user, Password = password, Port = port, Path = TempFolder(), Type = (int)type });
            connectors.GetList();
            var row = connectors.list.Find(c => c.Name == name);
            // Play is set only on the listed object, not in the table.
            row.Play = true;
            return row;
        }

        public static bool WaitFor(Func<bool> condition)
        {
            // Polls up to 100 times at 100 ms each, about ten seconds. It then checks once more
            // and returns that result instead of throwing, so callers assert on it.
            for (var i = 0; i < 100 && !condition(); i++)
                Thread.Sleep(100);
            return condition();
        }
    }

    /// <summary>
    /// The SWISS stand-in: Debian's pyftpdlib FTP server over a folder, user "user", password "secret".
    /// </summary>
    sealed class FtpServer : IDisposable
    {
        /// <summary>
        /// Field initialisers run before the constructor body, so Root and Port are ready for the
        /// command line.
        /// </summary>
        public readonly string Root = Servers.TempFolder();
        public readonly int Port = Servers.FreePort();
        private readonly Process process;

        public FtpServer()
        {
            process = Process.Start("/usr/bin/python3", $"-m pyftpdlib -i 127.0.0.1 -p {Port} -u user -P secret -d {Root}");
            // Waits until a TCP connection succeeds; the result is ignored, so a server that never
            // starts shows up later as a failing test.
            Servers.WaitFor(() =>
            {
                try { using var client = new TcpClient("127.0.0.1", Port); return true; }
                catch (SocketException) { return false; }
            });
        }

        public void Folder(string path) => Directory.CreateDirectory(Path.Combine(Root, path));

        /// <summary>
        /// Kills the server process; the root folder is left on disk.
        /// </summary>
        public void Dispose() => process.Kill();
    }
}
