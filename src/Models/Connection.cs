using System.ComponentModel;

namespace UniversalTimingClient.Models
{
    /// <summary>
    /// One saved connection to a timing system. Id to Type are stored; Event, Championship,
    /// Session, Play, LoopEnd and LastGoodLap live only while the program runs.
    /// </summary>
    public class Connection : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        public void PublicNotify(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        public int Id { get; set; }
        public string Name { get; set; }
        public string Url { get; set; }
        public string User { get; set; }
        public string Password { get; set; }
        public int Port { get; set; }
        public string Path { get; set; }
        public int Type { get; set; }
        public string Event { get; set; }
        public string Championship { get; set; }
        public string Session { get; set; }
        public bool Play { get; set; }
        // True while no worker loop runs for this row.
        public bool LoopEnd { get; set; } = true;
        // The last lap whose file is complete; -1 before anything is written.
        public short LastGoodLap { get; set; } = -1;
    }
}
