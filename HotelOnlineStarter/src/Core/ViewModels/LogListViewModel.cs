/*
 * Exposes a list of log entries for data binding, raising PropertyChanged whenever the whole list
 * is replaced.
 */
using System.Collections.Generic;
using System.ComponentModel;

namespace HotelOnlineStarter.Core.ViewModels
{
    public class LogListViewModel : INotifyPropertyChanged
    {
        private List<Logs.LogEntry> logs;
        public List<Logs.LogEntry> Logs
        {
            get => logs;
            set
            {
                // Only assigning a new list notifies; adding to or removing from the current list
                // raises no event.
                logs = value;
                OnPropertyChanged(nameof(Logs));
            }
        }

        public event PropertyChangedEventHandler? PropertyChanged;

        /// <summary>
        /// CallerMemberName fills in the caller's member name when no name is passed.
        /// </summary>
        protected virtual void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string? propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
