using System;

namespace AutoUpdater{
    /// <summary>
    /// Group is the headline text and Message the detail line. State holds an UpdaterStatus value
    /// cast to int. Empty strings are sent when only the state changes.
    /// </summary>
    public class StatusChangedEventArgs : EventArgs{
        // These variables hold data to be passed to the caller via the event
        private string group = null;
        private string message = null;
        private int status = -1;
  
        public StatusChangedEventArgs(string group,string message, int status) {
            this.group = group;
            this.message = message;
            this.status = status;
        }
        
        // Properties
        public string Group{
            get { return group; }
        }

        public string Message{
            get { return message; }
        }

        public int State{
            get { return status; }
        }
    }
}
