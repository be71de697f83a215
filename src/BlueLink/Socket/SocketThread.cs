using System;
using System.Runtime.CompilerServices;
using System.Threading;
using BlueLink.Event.Socket;
using BlueLink.Interface;

namespace BlueLink.Socket  
{
#region "SocketThread"

//==================================================================
// class SocketThread
//==================================================================
public abstract class SocketThread : ISocketRun, IDisposable {
  /// <summary>
  /// SOCKET ID
  /// </summary>
  protected uint MySID;
	 /// <summary>
  /// 线程
  /// </summary>
	protected Thread MyThread;
  /// <summary>
  /// 线程状态
  /// </summary>
  protected ThreadStateType MyCurrentThreadState;
  /// <summary>
  /// SOCKET状态
  /// </summary>
  protected SocketStateType MyCurrentSocketState;
  protected abstract bool Procedure();
  protected abstract void ThreadStarted();
  protected abstract void ThreadStopped();
  
  public SocketThread(uint s){
     MySID = s;
     MyThread = null;
     MyCurrentThreadState = ThreadStateType.ThreadNull;
     MyCurrentSocketState = SocketStateType.SocketOpened;
  }
  public virtual void  Run()
  {
			ThreadStarted();
      try
      {
          // Procedure returns true to keep looping, with a 100 ms pause between steps.
          while (Procedure())
          {
              System.Threading.Thread.Sleep(100);
          }
      }
      catch (System.Exception)
      {
      }
      finally
      {
          // Runs after a normal exit and after any exception; the socket is closed before
          // ThreadStopped.
          CloseSocket();
          ThreadStopped();
          MyCurrentThreadState = ThreadStateType.ThreadStopped;
      }
  }
 
 //ISocketRun接口实现
 public virtual uint GetSID(){
		return (MySID);
 }

 public virtual void  JoinThread(){
	 	Thread th = MyThread;
		if (null != th){
    	// Waits up to 20000 ms and ignores the result, so the thread may still be alive on return.
    	th.Join(20000);
		}
 }
 
  public virtual void  StartThread(){
      // A background thread, so a connection still open does not keep the program alive.
      Thread th = new Thread(new ThreadStart(Run));
      th.IsBackground = true;
      MyThread = th;
      MyCurrentThreadState = ThreadStateType.ThreadRunning;
      th.Start();
 }

  public virtual void  StopThread(){
  	// Only closes the socket; the loop ends when Procedure next returns false or throws.
  	CloseSocket();
 }
 
  public virtual bool  ThreadIsAlive(){
		Thread th = MyThread;
		if (null != th){
    	 return (th.IsAlive);
		}
		return (false);
	}
	
  [MethodImpl(MethodImplOptions.Synchronized)]
  public virtual void  CloseSocket(){
			// The state check skips closesocket on repeated calls from StopThread and Run; the
			// lock makes the check and the change one step, so two threads cannot both pass it.
			if(MyCurrentSocketState != SocketStateType.SocketClosed)
			{
      	MyCurrentSocketState = SocketStateType.SocketClosed;
      	//关闭SOCKET
      	Module1.closesocket(MySID);
      }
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
