using System;

namespace BlueLink.Event.Uuid {

    /// <summary>
    /// Transport type for Uuid event.
    /// </summary>
    public enum UuidTransportType { TransportSocketEvent  };

    /// <summary>
    /// Event Delegate of "UUIDTransport"
    /// </summary>
    public delegate void UuidTransportEventDlg(object o, UuidTransportEventArgs ea);
}
