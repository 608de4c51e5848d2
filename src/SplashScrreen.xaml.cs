/*
 * Splash window that shows the assembly version and a growing progress bar, then opens the main
 * window after three seconds and closes itself. Both timers are DispatcherTimers, so their Tick
 * handlers run on the UI thread and can change controls directly.
 */
using System;
using System.Windows;
using System.Reflection;
using System.Windows.Threading;
using System.Windows.Controls;

namespace UniversalTimingClient
{
    /// <summary>
    /// Logica di interazione per SplashScreen.xaml
    /// </summary>
    public partial class SplashScreen : Window
    {
        private DispatcherTimer dispatcherTimer = new DispatcherTimer();
        private DispatcherTimer dispatcherTimer2 = new DispatcherTimer();
        public SplashScreen()
        {
            InitializeComponent();
            Version.Content = Assembly.GetExecutingAssembly().GetName().Version.ToString();

            dispatcherTimer.Tick += new EventHandler(dt_event);
            dispatcherTimer.Interval = new TimeSpan(0, 0, 3);
            dispatcherTimer.Start();

            dispatcherTimer2.Tick += new EventHandler(dt_event_2);
            // With ticks 10 ms apart and 10 units added per tick, the bar can grow by at most
            // about 3000 units during the three-second wait. Dispatcher ticks can arrive late, so
            // in practice it usually grows less.
            dispatcherTimer2.Interval = new TimeSpan(0, 0, 0, 0,10);
            dispatcherTimer2.Start();
        }
        
        private void dt_event(object sender, EventArgs e)
        {
            MainWindow mainWindow = new MainWindow();
            mainWindow.Show();
            mainWindow.Activate();
            // Setting Topmost and then clearing it brings the new window to the front, and still
            // lets other windows cover it afterwards.
            mainWindow.Topmost = true;
            mainWindow.Topmost = false;
            mainWindow.Focus();
            // Stopping the timer keeps a later tick from opening another main window, and stopping
            // the progress timer lets the closed splash go.
            dispatcherTimer.Stop();
            dispatcherTimer2.Stop();
            this.Close();
            
        }
        private void dt_event_2(object sender, EventArgs e)
        {
            progres.Width += 10;
        }
    }
}
