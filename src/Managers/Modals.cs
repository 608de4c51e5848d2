/*
 * Keeps the visibility of five modal panels and makes sure at most one of them is ever shown,
 * reporting changes through INotifyPropertyChanged for WPF bindings. Every panel starts hidden.
 * Setting any one property stores its value, forces the other four to Hidden, and then raises
 * change notifications for all five, so bound views close whichever panel was open before. No
 * particular call order is needed.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows;

namespace UniversalTimingClient.Managers
{
    class Modals : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Setters pass the property name explicitly because each one reports all five properties,
        /// not only the one being set.
        /// </summary>
        private void NotifyPropertyChanged([CallerMemberName] string propertyName = "")
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// After construction only the property setters write these fields, and each setter hides
        /// the other four, so at most one field holds a value other than Hidden.
        /// </summary>
        private Visibility _new_client;
        private Visibility _new_event;
        private Visibility _session_finder;
        private Visibility _edit_client;
        private Visibility _repair;

        /// <summary>
        /// Nothing is shown until a setter is called.
        /// </summary>
        public Modals()
        {
            _new_client = Visibility.Hidden;
            _edit_client = Visibility.Hidden;
            _new_event = Visibility.Hidden;
            _session_finder = Visibility.Hidden;
            _repair = Visibility.Hidden;
        }

        public Visibility edit_client
        {
            get => _edit_client;
            // Stores the value, hides the other four panels, then notifies all five. For example,
            // with new_client Visible, setting edit_client to Visible hides new_client, and both
            // changes reach the UI. Setting Hidden here leaves every panel closed.
            set
            {
                _edit_client = value;
                _new_client = Visibility.Hidden;
                _new_event = Visibility.Hidden;
                _session_finder = Visibility.Hidden;
                _repair = Visibility.Hidden;
                NotifyPropertyChanged("edit_client");
                NotifyPropertyChanged("new_client");
                NotifyPropertyChanged("new_event");
                NotifyPropertyChanged("session_finder");
                NotifyPropertyChanged("repair");
            }
        }

        public Visibility new_client
        {
            get => _new_client;
            // Same pattern as edit_client. Notifications are raised even when the value is
            // unchanged, so bound views always re-read all five properties.
            set
            {
                _new_client = value;
                _edit_client = Visibility.Hidden;
                _new_event = Visibility.Hidden;
                _session_finder = Visibility.Hidden;
                _repair = Visibility.Hidden;
                NotifyPropertyChanged("new_client");
                NotifyPropertyChanged("edit_client");
                NotifyPropertyChanged("new_event");
                NotifyPropertyChanged("session_finder");
                NotifyPropertyChanged("repair");
            }
        }

        public Visibility new_event
        {
            get => _new_event;
            // Hides the client panels, the session finder and repair before notifying.
            set
            {
                _new_event = value;
                _edit_client = Visibility.Hidden;
                _new_client = Visibility.Hidden;
                _session_finder = Visibility.Hidden;
                _repair = Visibility.Hidden;
                NotifyPropertyChanged("new_event");
                NotifyPropertyChanged("new_client");
                NotifyPropertyChanged("edit_client");
                NotifyPropertyChanged("session_finder");
                NotifyPropertyChanged("repair");
            }
        }

        public Visibility session_finder
        {
            get => _session_finder;
            // Opening the session finder closes any client, event or repair panel.
            set
            {
                _session_finder = value;
                _edit_client = Visibility.Hidden;
                _new_event = Visibility.Hidden;
                _new_client = Visibility.Hidden;
                _repair = Visibility.Hidden;
                NotifyPropertyChanged("session_finder");
                NotifyPropertyChanged("new_client");
                NotifyPropertyChanged("edit_client");
                NotifyPropertyChanged("new_event");
                NotifyPropertyChanged("repair");
            }
        }
        
        public Visibility repair
        {
            get => _repair;
            // Shares the one-panel rule with the other four properties.
            set
            {
                _repair = value;
                _session_finder = Visibility.Hidden;
                _edit_client = Visibility.Hidden;
                _new_event = Visibility.Hidden;
                _new_client = Visibility.Hidden;
                NotifyPropertyChanged("repair");
                NotifyPropertyChanged("new_event");
                NotifyPropertyChanged("new_client");
                NotifyPropertyChanged("edit_client");
                NotifyPropertyChanged("session_finder");
            }
        }

    }

}
