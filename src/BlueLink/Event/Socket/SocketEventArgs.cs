/*
 * Carries a socket event to its handlers as two public fields, the event type and the socket ID,
 * both set by the constructor. Dispose(bool) is empty, so Dispose only suppresses finalization.
 */
using System;

namespace BlueLink.Event.Socket
{

#region "SocketEventArgs"

//==================================================================
// class SocketEventArgs
//==================================================================
public class SocketEventArgs : EventArgs, IDisposable{
	public SocketEventType EventType;
	public uint SID;
	
	/// <summary>
	/// The socket ID comes first and the event type second, the reverse of the field order.
	/// </summary>
	public SocketEventArgs(uint s, SocketEventType t){
		 	EventType = t;
     	SID = s;
	}
	
//==================================================================
#region "IDisposable Support"
 #region "Dispose Support"
 protected virtual void Dispose(bool itIsSafeToAlsoFreeManagedObjects)
 {
 }
 #region "IDisposable Support"
 public void Dispose()
 {
  this.Dispose(true);
  System.GC.SuppressFinalize(this);
 }
#endregion "IDisposable Support"
#endregion "Dispose Support"

#endregion "IDisposable Support"
}

#endregion
}
