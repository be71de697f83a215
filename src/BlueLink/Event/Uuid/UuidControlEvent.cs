using System;

namespace BlueLink.Event.Uuid {

    /// <summary>
    /// Control type for Uuid event.
    /// </summary>
    public enum UuidControlType { ControlToListenSocketCreate, ControlToListenSocketToClose, 
        /// <summary>
        /// Names containing Fro are notices from the library; names containing To are requests to
        /// it.
        /// </summary>
        ControlFroListenSocketCreated, ControlFroListenSocketCreateFailed, 
        ControlFroListenSocketClosed, ControlCommTab};
    /// <summary>
    /// Control type for Comm tab.
    /// </summary>
    public enum ControlCommTab { CommFroNewConnect, CommFroSocketClosed, CommFroSocketToClose };

    /// <summary>
    /// Event Delegate of "UUIDControl"
    /// </summary>
    public delegate void UuidControlEventDlg(object o, UuidControlEventArgs ea);
}
