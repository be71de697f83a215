/*
 * Abstract base for a UUID node that offers four events: control, error, debug and transport.
 * Subclasses raise these through the protected Evoke methods. Each Evoke method invokes its event
 * only when a handler is attached, so a node with no listeners raises nothing. Subclasses must
 * also implement the two handlers that take incoming control and transport arguments. The events
 * are virtual, so a subclass may override how handlers are added and removed.
 */
using BlueLink.Interface;
using System;
using System.Runtime.CompilerServices;
using BlueLink.Event.Uuid;

   
namespace BlueLink.Uuid {
#region "UuidNode"

//==================================================================
// class UuidNode
//==================================================================
public abstract class UuidNode : IUuidNode, IDisposable{
	/// <summary>
	/// UUID接口节点事件 指令
	/// </summary>
	public virtual event UuidControlEventDlg UuidControlEvent;
	
	/// <summary>
	/// UUID接口节点事件 错误
	/// </summary>
	public virtual event UuidErrorEventDlg UuidErrorEvent;
	/// <summary>
	/// UUID接口节点事件 调试
	/// </summary>
	public virtual event UuidDebugEventDlg UuidDebugEvent;
	/// <summary>
	/// UUID接口节点事件 传输
	/// </summary>
	public virtual event UuidTransportEventDlg UuidTransportEvent;
	
  
  /// <summary>
  /// No code in this class calls these two handlers, so they run only when a subclass or an outside
  /// caller invokes them or subscribes them to an event.
  /// </summary>
  public abstract	void UuidControlHandler(Object o, UuidControlEventArgs st);
  public abstract	void UuidTransportHandler(Object o, UuidTransportEventArgs ea);

  public UuidNode(){
  }

  /// <summary>
  /// The sender is passed through as given, so the caller decides whether listeners see this node
  /// or some other object as the source.
  /// </summary>
  protected virtual void EvokeUuidControl(Object o, UuidControlEventArgs st){
			 //当存在一个或更多侦听者时才触发一个事件
			 if(UuidControlEvent != null)
				 this.UuidControlEvent(o, st);
	}
	
	protected virtual void EvokeUuidError(Object o, UuidErrorEventArgs st){
				 //当存在一个或更多侦听者时才触发一个事件
				 if(UuidErrorEvent != null)
					 this.UuidErrorEvent(o, st);
	}

  protected virtual void EvokeUuidDebug(Object o, UuidDebugEventArgs st){
			 //当存在一个或更多侦听者时才触发一个事件
			 if(UuidDebugEvent != null)
				 this.UuidDebugEvent(o, st);
	}


  protected virtual void EvokeUuidTransport(Object o, UuidTransportEventArgs st){
			 //当存在一个或更多侦听者时才触发一个事件
			 if(UuidTransportEvent != null)
				 this.UuidTransportEvent(o, st);
	}

//==================================================================
#region "IDisposable Support"
 #region "Dispose Support"
 protected virtual void Dispose(bool itIsSafeToAlsoFreeManagedObjects)
 {
 }
 #region "IDisposable Support"
 /// <summary>
 /// Dispose(bool) has an empty body here, so disposal only suppresses finalization.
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
