/*
 * Defines an exception type for the socket layer, derived from ApplicationException, with only a
 * parameterless constructor, so it carries no message of its own.
 */
using System;

namespace BlueLink.Socket
{

#region "SocketException"

//==================================================================
// class SocketException
//==================================================================
public class SocketException :  ApplicationException, IDisposable{
 public SocketException(){
 }

//==================================================================
#region "IDisposable Support"
 #region "Dispose Support"
 protected virtual void Dispose(bool itIsSafeToAlsoFreeManagedObjects)
 {
 }
 #region "IDisposable Support"
 /// <summary>
 /// The base Dispose(bool) is empty, so this call does no cleanup unless a subclass overrides it.
 /// </summary>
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
