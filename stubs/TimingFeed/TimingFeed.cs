// Stand-in for the Alkamel and HH timing servers, which cannot be had here.
// dotnet run --project stubs/TimingFeed -- PORT FILE [USER PASSWORD]
// Listens on 127.0.0.1:PORT. For each connection: when USER is given, the first line must be
// "USER PASSWORD", else it answers "ERR login"; then it sends FILE's current lines and closes.
using System.IO;
using System.Net;
using System.Net.Sockets;

public static class TimingFeed
{
    public static void Main(string[] args)
    {
        var listener = new TcpListener(IPAddress.Loopback, int.Parse(args[0]));
        listener.Start();
        Serve(listener, args[1], args.Length > 3 ? args[2] : null, args.Length > 3 ? args[3] : null);
    }

    public static void Serve(TcpListener listener, string file, string user, string password)
    {
        while (true)
        {
            using var client = listener.AcceptTcpClient();
            try
            {
                var stream = client.GetStream();
                var writer = new StreamWriter(stream) { NewLine = "\n" };
                if (user != null && new StreamReader(stream).ReadLine() != user + " " + password)
                    writer.WriteLine("ERR login");
                else
                    foreach (var line in File.ReadAllLines(file))
                        writer.WriteLine(line);
                writer.Flush();
            }
            catch (IOException)
            {
                // The client went away; serve the next one.
            }
        }
    }
}
