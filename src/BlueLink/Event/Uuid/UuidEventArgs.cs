using System;

namespace BlueLink.Event.Uuid
{

#region "UuidEventArgs"

//==================================================================
// class UuidEventArgs
//==================================================================
public class UuidEventArgs : EventArgs, IDisposable{
	public UuidEventType EventType;
	/// <summary>
	/// Typed as ValueType, so any struct can be stored here, boxed; readers must cast back to the
	/// concrete type.
	/// </summary>
	public ValueType UUID;
	
	public UuidEventArgs(ValueType g, UuidEventType t){
		UUID = g;
		EventType = t;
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
