/*
 * Creates connector, modal and car managers, exposes them as properties for binding, and loads the
 * car and connector lists when constructed. Change notification is available through
 * PropertyChanged.
 */
using System.ComponentModel;
using System.Windows;
using System.Data.SQLite;
using MaterialDesignThemes.Wpf;

using UniversalTimingClient.Model;
using UniversalTimingClient.Managers;

namespace UniversalTimingClient.ViewModel {
    class MainViewModel : INotifyPropertyChanged {

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// With no argument, the caller's member name is filled in; nothing is raised if no handler
        /// is attached.
        /// </summary>
        private void NotifyPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = "") {
            if (PropertyChanged != null) {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        public UniversalTimingClient.Managers.Connectors connectorsManager { get; set; }
        public UniversalTimingClient.Managers.Modals modalsManager { get; set; }
        public UniversalTimingClient.Managers.CarsReplace carsManager { get; set; }

        public MainViewModel() {
            this.connectorsManager = new Connectors();
            this.modalsManager = new Modals();
            this.carsManager = new CarsReplace();

            // Cars load before connectors, synchronously within the constructor.
            this.carsManager.GetList();
            this.connectorsManager.GetList();
        }
    }
}
