/*
 * Code-behind for the main window, which lists timing connections and lets the user add, edit,
 * delete and repair them and start or stop a worker for each one. Every handler works through one
 * MainViewModel, whose connectorsManager.conn holds the connection being edited or started. The
 * new and edit dialogs set conn when they open and set it back to null when they close or save.
 * Starting a row that is neither Alkamel nor HH is a chain: play_stop_worker fills the event
 * combo, event_ch fills championships, championship_ch fills sessions, and play_worker copies the
 * three choices into conn and calls Workers.Start. After a start or stop every row is notified
 * about Play and the list is re-notified so the view redraws, while modalsManager's visibility
 * fields show and hide the dialogs.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Shapes;
using UniversalTimingClient.Models;
using UniversalTimingClient.ViewModel;
using MaterialDesignThemes.Wpf;
using Microsoft.WindowsAPICodePack.Dialogs;
using UniversalTimingClient.Managers;
using UniversalTimingClient.Utility;

namespace UniversalTimingClient
{
    /// <summary>
    /// Logica di interazione per MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {

        /// <summary>
        /// The same instance is the window's DataContext, so the XAML bindings and these handlers
        /// read and change one shared state, above all connectorsManager.conn.
        /// </summary>
        private MainViewModel mainModelView;
        public MainWindow()
        {
            InitializeComponent();
            // The view model is created after InitializeComponent and only then set as
            // DataContext, so the bindings resolve against this instance.
            mainModelView = new MainViewModel();
            this.DataContext = mainModelView;
        }
        /// <summary>
        /// Splits the list width, minus the scrollbar, into fixed shares for the four columns. It
        /// requires a GridView with at least four columns. For example, width 1000 and scrollbar 17
        /// give 983, so the columns are 275.24, 245.75, 196.6 and 265.41.
        /// </summary>
        private void list_auto_size(object sender, SizeChangedEventArgs e)
        {
            ListView listView = sender as ListView;
            GridView gridView = listView.View as GridView;

            // ActualWidth includes the strip a vertical scrollbar would take, so that width is
            // removed first and the columns fit beside the scrollbar.
            var widthTotal = listView.ActualWidth - SystemParameters.VerticalScrollBarWidth;
            // The four shares add up to the whole available width.
            var widthName = 0.28; // change the size by rate as you expect
            var widthUrl = 0.25;
            var widthUser = 0.2;
            var widthPssw = 0.27;

            gridView.Columns[0].Width = widthTotal * widthName;
            gridView.Columns[1].Width = widthTotal * widthUrl;
            gridView.Columns[2].Width = widthTotal * widthUser;
            gridView.Columns[3].Width = widthTotal * widthPssw;
        }

        /// <summary>
        /// Acts only for HH connections and does nothing for any other type. The worker starts
        /// without an event, championship or session.
        /// </summary>
        private void play_worker_direct_hh()
        {
            // conn must already be set, which play_stop_worker does before it calls this method.
            if (mainModelView.connectorsManager.conn.Type == (int)Connector.HH)
            {
                // Play is set before the notifications below, so each row's binding reads the new
                // value.
                mainModelView.connectorsManager.conn.Play = true;

                foreach (Connection item in mainModelView.connectorsManager.list)
                {
                    item.PublicNotify("Play");
                }
                mainModelView.connectorsManager.PublicNotify("list");

                // Hides the session finder in every start path, even though HH never opens it.
                mainModelView.modalsManager.session_finder = System.Windows.Visibility.Hidden;

                // Every start path calls clearAllList before Workers.Start, in this same order.
                mainModelView.connectorsManager.clearAllList();

                // The worker gets the current connection, the view model's cars list and the
                // manager itself.
                Workers.Start(mainModelView.connectorsManager.conn, mainModelView.carsManager.carsList, mainModelView.connectorsManager);
                // Resetting and re-enabling the three combos undoes any lock set when a list had
                // only one entry, so the next start begins with empty, editable choices. event_ch
                // and championship_ch only send a notification when the selection is null, so
                // clearing here starts no lookups.
                event_cb.SelectedItem = null;
                event_cb.IsEnabled = true;
                session_cb.SelectedItem = null;
                session_cb.IsEnabled = true;
                championship_cb.SelectedItem = null;
                championship_cb.IsEnabled = true;
            }
        }
        /// <summary>
        /// Alkamel starts at once. Any other type needs all three combo selections, which are copied
        /// into the connection before Play is set.
        /// </summary>
        private void play_worker_direct()
        {
            // Alkamel ignores the combos entirely, so it can be started without the session
            // finder.
            if (mainModelView.connectorsManager.conn.Type == (int)Connector.Alkamel)
            {
                mainModelView.connectorsManager.conn.Play = true;

                foreach (Connection item in mainModelView.connectorsManager.list)
                {
                    item.PublicNotify("Play");
                }
                mainModelView.connectorsManager.PublicNotify("list");

                mainModelView.modalsManager.session_finder = System.Windows.Visibility.Hidden;

                mainModelView.connectorsManager.clearAllList();

                Workers.Start(mainModelView.connectorsManager.conn, mainModelView.carsManager.carsList, mainModelView.connectorsManager);
                event_cb.SelectedItem = null;
                event_cb.IsEnabled = true;
                session_cb.SelectedItem = null;
                session_cb.IsEnabled = true;
                championship_cb.SelectedItem = null;
                championship_cb.IsEnabled = true;
            }
            else if (event_cb.SelectedItem != null && session_cb.SelectedItem != null && championship_cb.SelectedItem != null)
            {
                // The selections are copied into conn before Play is set, so the worker starts
                // with them already in place. A non-string item becomes null through the as cast.
                mainModelView.connectorsManager.conn.Session = session_cb.SelectedItem as string;
                mainModelView.connectorsManager.conn.Event = event_cb.SelectedItem as string;
                mainModelView.connectorsManager.conn.Championship = championship_cb.SelectedItem as string;
                mainModelView.connectorsManager.conn.Play = true;

                foreach (Connection item in mainModelView.connectorsManager.list)
                {
                    item.PublicNotify("Play");
                }
                mainModelView.connectorsManager.PublicNotify("list");

                mainModelView.modalsManager.session_finder = System.Windows.Visibility.Hidden;

                mainModelView.connectorsManager.clearAllList();

                Workers.Start(mainModelView.connectorsManager.conn, mainModelView.carsManager.carsList, mainModelView.connectorsManager);
                event_cb.SelectedItem = null;
                event_cb.IsEnabled = true;
                session_cb.SelectedItem = null;
                session_cb.IsEnabled = true;
                championship_cb.SelectedItem = null;
                championship_cb.IsEnabled = true;
            }
            else
            {
                // Nothing in conn changes, and the finder stays open so the user can finish the
                // choices.
                System.Windows.MessageBox.Show("All field must be filled!", "Warning", MessageBoxButton.OK, MessageBoxImage.Warning);
            }
        }
        /// <summary>
        /// Click handler with the same rules as play_worker_direct: Alkamel starts directly, and
        /// other types need event, championship and session.
        /// </summary>
        private void play_worker(object sender, RoutedEventArgs e)
        {
            // The body matches play_worker_direct, so any change to one start path has to be made
            // in the other as well.
            if (mainModelView.connectorsManager.conn.Type == (int)Connector.Alkamel)
            {
                mainModelView.connectorsManager.conn.Play = true;

                foreach (Connection item in mainModelView.connectorsManager.list)
                {
                    item.PublicNotify("Play");
                }
                mainModelView.connectorsManager.PublicNotify("list");

                mainModelView.modalsManager.session_finder = System.Windows.Visibility.Hidden;

                mainModelView.connectorsManager.clearAllList();

                Workers.Start(mainModelView.connectorsManager.conn, mainModelView.carsManager.carsList, mainModelView.connectorsManager);
                event_cb.SelectedItem = null;
                event_cb.IsEnabled = true;
                session_cb.SelectedItem = null;
                session_cb.IsEnabled = true;
                championship_cb.SelectedItem = null;
                championship_cb.IsEnabled = true;
            }
            else if (event_cb.SelectedItem != null && session_cb.SelectedItem != null && championship_cb.SelectedItem != null)
            {
                mainModelView.connectorsManager.conn.Session = session_cb.SelectedItem as string;
                mainModelView.connectorsManager.conn.Event = event_cb.SelectedItem as string;
                mainModelView.connectorsManager.conn.Championship = championship_cb.SelectedItem as string;
                mainModelView.connectorsManager.conn.Play = true;

                foreach (Connection item in mainModelView.connectorsManager.list)
                {
                    item.PublicNotify("Play");
                }
                mainModelView.connectorsManager.PublicNotify("list");

                mainModelView.modalsManager.session_finder = System.Windows.Visibility.Hidden;

                mainModelView.connectorsManager.clearAllList();

                Workers.Start(mainModelView.connectorsManager.conn, mainModelView.carsManager.carsList, mainModelView.connectorsManager);
                event_cb.SelectedItem = null;
                event_cb.IsEnabled = true;
                session_cb.SelectedItem = null;
                session_cb.IsEnabled = true;
                championship_cb.SelectedItem = null;
                championship_cb.IsEnabled = true;
            }
            else
            {
                System.Windows.MessageBox.Show("All field must be filled!", "Warning", MessageBoxButton.OK, MessageBoxImage.Warning);
            }
        }
        /// <summary>
        /// Cancels the session finder. It drops the current connection, clears the selections and
        /// the manager's lists, and then binds each combo again to the list objects the manager
        /// holds after clearAllList.
        /// </summary>
        private void close_find_session(object sender, RoutedEventArgs e)
        {
            mainModelView.connectorsManager.conn = null;
            event_cb.SelectedItem = null;
            event_cb.IsEnabled = true;
            session_cb.SelectedItem = null;
            session_cb.IsEnabled = true;
            championship_cb.SelectedItem = null;
            championship_cb.IsEnabled = true;

            mainModelView.connectorsManager.clearAllList();

            event_cb.SetBinding(ItemsControl.ItemsSourceProperty, new Binding() { Source = mainModelView.connectorsManager.eventList });
            championship_cb.SetBinding(ItemsControl.ItemsSourceProperty, new Binding() { Source = mainModelView.connectorsManager.championshipList });
            session_cb.SetBinding(ItemsControl.ItemsSourceProperty, new Binding() { Source = mainModelView.connectorsManager.sessionList });
            mainModelView.modalsManager.session_finder = System.Windows.Visibility.Hidden;
        }

        private void edit_connector(object sender, RoutedEventArgs e)
        {
            // The icon sits in a row template, so its DataContext is that row's Connection.
            PackIcon packIcon = sender as PackIcon;
            Connection connection = packIcon.DataContext as Connection;
            // conn is set to the row's own Connection object, not a copy of it.
            mainModelView.connectorsManager.conn = connection;
            mainModelView.modalsManager.edit_client = System.Windows.Visibility.Visible;
        }
        private void close_edit_connector(object sender, RoutedEventArgs e)
        {
            mainModelView.connectorsManager.conn = null;
            // The list is reloaded after conn is cleared, so the rows show the manager's current
            // data once the dialog closes.
            mainModelView.connectorsManager.GetList();
            mainModelView.modalsManager.edit_client = System.Windows.Visibility.Hidden;
        }

        /// <summary>
        /// Opens the repair dialog for the clicked row and refreshes LastGoodLap on every row.
        /// </summary>
        private void repair_worker(object sender, RoutedEventArgs e)
        {
            PackIcon packIcon = sender as PackIcon;
            Connection connection = packIcon.DataContext as Connection;
            mainModelView.connectorsManager.conn = connection;
            mainModelView.modalsManager.repair = System.Windows.Visibility.Visible;
            // Every row is notified, not only the clicked one, so any LastGoodLap shown in the
            // list is refreshed.
            foreach (Connection item in mainModelView.connectorsManager.list)
            {
                item.PublicNotify("LastGoodLap");
            }

        }
        /// <summary>
        /// Toggles a row. A stopped row starts only once LoopEnd is true. Alkamel and HH start
        /// directly, and other types open the session finder with the event list.
        /// </summary>
        private void play_stop_worker(object sender, RoutedEventArgs e)
        {
            PackIcon packIcon = sender as PackIcon;
            // The clicked icon's row decides the action: a row whose Play is false is started, and
            // a running row is stopped.
            Connection connection = packIcon.DataContext as Connection;
            if (!connection.Play)
            {
                // LoopEnd false means the row's previous run has not finished, so the start is
                // refused and conn is left unchanged.
                if(!connection.LoopEnd)
                {
                    System.Windows.MessageBox.Show("The previous connection is closing. Please wait a few seconds and try again.", "Warning", MessageBoxButton.OK, MessageBoxImage.Warning);
                }
                else
                {
                    // conn is set before dispatching because play_worker_direct and
                    // play_worker_direct_hh read the connection only from conn.
                    mainModelView.connectorsManager.conn = connection;
                    if (mainModelView.connectorsManager.conn.Type == (int)Connector.Alkamel)
                    {
                        try
                        {
                            // Since the type was checked as Alkamel just above, play_worker_direct
                            // takes its direct branch and never looks at the combos.
                            this.play_worker_direct();
                        }
                        catch (AlkamelException ex)
                        {
                            System.Windows.MessageBox.Show(ex.Message, "Error", MessageBoxButton.OK, MessageBoxImage.Error);
                        }
                    }
                    else if (mainModelView.connectorsManager.conn.Type == (int)Connector.HH)
                    {
                        try
                        {
                            this.play_worker_direct_hh();
                        }
                        catch (AlkamelException ex)
                        {
                            System.Windows.MessageBox.Show(ex.Message, "Error", MessageBoxButton.OK, MessageBoxImage.Error);
                        }
                    }
                    else
                    {
                        try
                        {
                            // Any other type, such as SWISS, first needs an event list. If
                            // populateEventList throws AlkamelException, the catch below collapses
                            // the finder and shows the message.
                            mainModelView.connectorsManager.populateEventList(connection);
                            // The binding is set again after the list is filled, so the combo
                            // points at the manager's current eventList object.
                            event_cb.SetBinding(ItemsControl.ItemsSourceProperty, new Binding() { Source = mainModelView.connectorsManager.eventList });
                            //clear cb selection
                            event_cb.SelectedItem = null;
                            // When there is exactly one event, it is selected and the combo is
                            // locked, so the user cannot change a choice that has no alternative.
                            if (event_cb.Items.Count == 1)
                            { //if only one result is selected
                                event_cb.SelectedItem = event_cb.Items[0];
                                event_cb.IsEnabled = false;
                            }
                            mainModelView.connectorsManager.PublicNotify("eventList");
                            mainModelView.modalsManager.session_finder = System.Windows.Visibility.Visible;
                        }
                        catch (AlkamelException ex)
                        {
                            // Collapsed hides the finder and also removes it from the layout after
                            // a failed lookup.
                            mainModelView.modalsManager.session_finder = System.Windows.Visibility.Collapsed;
                            System.Windows.MessageBox.Show(ex.Message, "Error", MessageBoxButton.OK, MessageBoxImage.Error);
                        }
                    }
                }
            }
            else
            {
                // Stopping only sets Play to false. A later start of this row is accepted only
                // once its LoopEnd is true, as checked above.
                connection.Play = false;
                event_cb.SelectedItem = null;
                event_cb.IsEnabled = true;
                session_cb.SelectedItem = null;
                session_cb.IsEnabled = true;
                championship_cb.SelectedItem = null;
                championship_cb.IsEnabled = true;
                mainModelView.connectorsManager.clearAllList();

                // As in close_find_session, the three combos are bound again to the manager's
                // lists after clearAllList.
                event_cb.SetBinding(ItemsControl.ItemsSourceProperty, new Binding() { Source = mainModelView.connectorsManager.eventList });
                championship_cb.SetBinding(ItemsControl.ItemsSourceProperty, new Binding() { Source = mainModelView.connectorsManager.championshipList });
                session_cb.SetBinding(ItemsControl.ItemsSourceProperty, new Binding() { Source = mainModelView.connectorsManager.sessionList });


            }
            // This runs after both the start and the stop branch, and even when a start was
            // refused, so the Play display is always refreshed.
            foreach (Connection item in mainModelView.connectorsManager.list)
            {
                item.PublicNotify("Play");
            }
            mainModelView.connectorsManager.PublicNotify("list");
        }
        /// <summary>
        /// Runs when the event selection changes: it loads the championships for conn and the
        /// chosen event, then binds championship_cb to the refreshed list.
        /// </summary>
        public void event_ch(object Sender, SelectionChangedEventArgs e)
        {
            ComboBox cb = Sender as ComboBox;
            // A null selection, which comes from the resets in the start and stop paths, skips the
            // lookup and only sends the notification.
            if (cb.SelectedItem != null)
            {
                mainModelView.connectorsManager.populateChampionshipList(mainModelView.connectorsManager.conn, cb.SelectedItem as string);
                championship_cb.SetBinding(ItemsControl.ItemsSourceProperty, new Binding() { Source = mainModelView.connectorsManager.championshipList });
                // When there is exactly one championship, it is selected and locked, the same rule
                // used for a single event.
                if (championship_cb.Items.Count == 1)
                { //if only one result is selected
                    championship_cb.SelectedItem = championship_cb.Items[0];
                    championship_cb.IsEnabled = false;
                }
            }
            mainModelView.connectorsManager.PublicNotify("championshipList");

        }
        /// <summary>
        /// Runs when the championship selection changes: it loads the sessions for conn, event_cb's
        /// current event and the chosen championship, so an event has to be chosen first.
        /// </summary>
        public void championship_ch(object Sender, SelectionChangedEventArgs e)
        {
            ComboBox cb = Sender as ComboBox;

            if (cb.SelectedItem != null)
            {
                mainModelView.connectorsManager.populateSessionList(mainModelView.connectorsManager.conn, event_cb.SelectedItem as string, cb.SelectedItem as string);
                session_cb.SetBinding(ItemsControl.ItemsSourceProperty, new Binding() { Source = mainModelView.connectorsManager.sessionList });
                // When there is exactly one session, it is selected and locked, so all three
                // combos can be filled with no clicks when each list has one entry.
                if (session_cb.Items.Count == 1)
                { //if only one result is selected
                    session_cb.SelectedItem = session_cb.Items[0];
                    session_cb.IsEnabled = false;
                }
            }
            mainModelView.connectorsManager.PublicNotify("sessionList");
        }
        private void open_new_alkamel(object sender, RoutedEventArgs e)
        {
            // Alkamel gets no preset port, so the user has to enter one, because saving an Alkamel
            // connection needs Port above zero.
            mainModelView.connectorsManager.conn = new Connection() { Type = (int)Connector.Alkamel };
            mainModelView.modalsManager.new_client = System.Windows.Visibility.Visible;

        }
        private void open_new_hh(object sender, RoutedEventArgs e)
        {
            // The new HH connection starts with port 24689 filled in, and the user can change it
            // before saving.
            mainModelView.connectorsManager.conn = new Connection() { Type = (int)Connector.HH, Port = 24689 };
            mainModelView.modalsManager.new_client = System.Windows.Visibility.Visible;
        }
        private void open_new_swiss(object sender, RoutedEventArgs e)
        {
            // The new SWISS connection starts with port 21 filled in, and the user can change it
            // before saving.
            mainModelView.connectorsManager.conn = new Connection() { Type = (int)Connector.SWISS, Port = 21 };
            mainModelView.modalsManager.new_client = System.Windows.Visibility.Visible;
        }
        private void close_new_client(object sender, RoutedEventArgs e)
        {
            mainModelView.connectorsManager.conn = null;
            mainModelView.modalsManager.new_client = System.Windows.Visibility.Hidden;
        }
        private void close_repair_session(object sender, RoutedEventArgs e)
        {
            // Cancelling clears the typed lap number but leaves conn and its LastGoodLap
            // unchanged.
            this.lap_repair.Text = "";
            mainModelView.modalsManager.repair = System.Windows.Visibility.Hidden;
        }
        private void repair_session(object sender, RoutedEventArgs e)
        {
            short temp;
            // The text must parse as a 16-bit value of at least -1. For example, "5" stores 5 and
            // closes the dialog, while "-2", "abc" or "40000" (out of Int16 range) do nothing and
            // leave the dialog open with no message.
            if (Int16.TryParse(this.lap_repair.Text, out temp))
            {
                if (temp >= -1)
                {
                    this.lap_repair.Text = "";
                    mainModelView.connectorsManager.conn.LastGoodLap = temp;
                    mainModelView.modalsManager.repair = System.Windows.Visibility.Hidden;
                }
            }

        }
        private void save_new_client(object sender, RoutedEventArgs e)
        {
            // Because && binds tighter than ||, the test has two groups. Alkamel and SWISS need
            // Name, Url, User, Password and Path filled and Port above zero. HH needs Name, Url
            // and Path filled and Port above zero, but no User or Password. Any other type fails.
            // For example, an HH entry with port 24689 and an empty User passes.
            if ((mainModelView.connectorsManager.conn.Type == (int)Connector.Alkamel || mainModelView.connectorsManager.conn.Type == (int)Connector.SWISS) &&
                !(
                    String.IsNullOrEmpty(mainModelView.connectorsManager.conn.Name) ||
                    String.IsNullOrEmpty(mainModelView.connectorsManager.conn.Url) ||
                    String.IsNullOrEmpty(mainModelView.connectorsManager.conn.Name) ||
                    String.IsNullOrEmpty(mainModelView.connectorsManager.conn.User) ||
                    mainModelView.connectorsManager.conn.Port <= 0 ||
                    String.IsNullOrEmpty(mainModelView.connectorsManager.conn.Password) ||
                    String.IsNullOrEmpty(mainModelView.connectorsManager.conn.Path)
                ) || mainModelView.connectorsManager.conn.Type == (int)Connector.HH &&
                    (
                        !String.IsNullOrEmpty(mainModelView.connectorsManager.conn.Name) &&
                        !String.IsNullOrEmpty(mainModelView.connectorsManager.conn.Url) &&
                        !String.IsNullOrEmpty(mainModelView.connectorsManager.conn.Name) &&
                        mainModelView.connectorsManager.conn.Port > 0 &&
                        !String.IsNullOrEmpty(mainModelView.connectorsManager.conn.Path)
                    )
                )
            {
                // After Add, conn is cleared and the list reloaded, so the saved entry appears as
                // a row and the dialog has no connection left.
                mainModelView.connectorsManager.Add(mainModelView.connectorsManager.conn);
                mainModelView.connectorsManager.conn = null;
                mainModelView.connectorsManager.GetList();
                mainModelView.modalsManager.new_client = System.Windows.Visibility.Hidden;
            }
            else
            {
                System.Windows.MessageBox.Show("All field must be filled!", "Warning", MessageBoxButton.OK, MessageBoxImage.Warning);

            }
        }
        private void save_edit_client(object sender, RoutedEventArgs e)
        {
            // Same rules as save_new_client. The only difference is that a valid entry goes to
            // Modify instead of Add.
            if ((mainModelView.connectorsManager.conn.Type == (int)Connector.Alkamel || mainModelView.connectorsManager.conn.Type == (int)Connector.SWISS) &&
                !(
                    String.IsNullOrEmpty(mainModelView.connectorsManager.conn.Name) ||
                    String.IsNullOrEmpty(mainModelView.connectorsManager.conn.Url) ||
                    String.IsNullOrEmpty(mainModelView.connectorsManager.conn.Name) ||
                    String.IsNullOrEmpty(mainModelView.connectorsManager.conn.User) ||
                    mainModelView.connectorsManager.conn.Port <= 0 ||
                    String.IsNullOrEmpty(mainModelView.connectorsManager.conn.Password) ||
                    String.IsNullOrEmpty(mainModelView.connectorsManager.conn.Path)
                ) || mainModelView.connectorsManager.conn.Type == (int)Connector.HH &&
                    (
                        !String.IsNullOrEmpty(mainModelView.connectorsManager.conn.Name) &&
                        !String.IsNullOrEmpty(mainModelView.connectorsManager.conn.Url) &&
                        !String.IsNullOrEmpty(mainModelView.connectorsManager.conn.Name) &&
                        mainModelView.connectorsManager.conn.Port > 0 &&
                        !String.IsNullOrEmpty(mainModelView.connectorsManager.conn.Path)
                    )
                )
            {
                mainModelView.connectorsManager.Modify(mainModelView.connectorsManager.conn);
                mainModelView.connectorsManager.conn = null;
                mainModelView.connectorsManager.GetList();
                mainModelView.modalsManager.edit_client = System.Windows.Visibility.Hidden;
            }
            else
            {
                System.Windows.MessageBox.Show("All field must be filled!", "Warning", MessageBoxButton.OK, MessageBoxImage.Warning);

            }
        }
        private void delete_client(object sender, RoutedEventArgs e)
        {
            PackIcon packIcon = sender as PackIcon;
            Connection connection = packIcon.DataContext as Connection;
            // The row is removed at once, with no confirmation, and the list is reloaded from the
            // manager.
            this.mainModelView.connectorsManager.Remove(connection);
            mainModelView.connectorsManager.GetList();
        }
        private void select_path(object sender, RoutedEventArgs e)
        {
            // The folder dialog opens at the connection's current Path if it has one, and at C:\
            // otherwise.
            string sInitPath = @"C:\";
            if (mainModelView.connectorsManager.conn != null && !String.IsNullOrEmpty(mainModelView.connectorsManager.conn.Path))
            {
                sInitPath = mainModelView.connectorsManager.conn.Path;
            }
            // IsFolderPicker makes FileName the chosen folder's path. EnsurePathExists stops the
            // dialog from returning a folder that does not exist.
            var dialog = new CommonOpenFileDialog
            {
                EnsurePathExists = true,
                EnsureFileExists = false,
                AllowNonFileSystemItems = false,
                InitialDirectory = sInitPath,
                IsFolderPicker = true,
                Title = "Select The Folder To Process"
            };

            // Cancelling the dialog leaves Path unchanged.
            if (dialog.ShowDialog() == CommonFileDialogResult.Ok)
                mainModelView.connectorsManager.conn.Path = dialog.FileName;
        }
    }
}
