using System;
using System.Windows;

namespace UniversalTimingClient
{
    /// <summary>
    /// Logica di interazione per App.xaml
    /// </summary>
    public partial class App : Application
    {
        protected override void OnStartup(StartupEventArgs e)
        {
            // Each instance needs the same mutex name for the single-instance check to work.
            _mutex = new System.Threading.Mutex(true, "{776C1709D-15C9-44ED-BB17-1F5230FDF44}");
            // Only the second mutex does the check, so the first is closed before it is replaced.
            _mutex.Dispose();
            _mutex = new System.Threading.Mutex(true, "{776C1709D-15C9-44ED-BB17-1F5230FDF46}");

            // A zero timeout makes this test return at once: true when this process can take the
            // mutex, false when another process already holds it.
            if (_mutex.WaitOne(TimeSpan.Zero, true))
            {
                _mutex.ReleaseMutex();
            }
            else
            {
                System.Windows.MessageBox.Show("Another instance of z is already running!", "Universal Timing Client", MessageBoxButton.OK, MessageBoxImage.Warning);
                App.Current.Shutdown();
            }

            base.OnStartup(e);
        }
        private static System.Threading.Mutex _mutex = null;
    }
}
