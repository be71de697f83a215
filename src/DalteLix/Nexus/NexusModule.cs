/*
 * Relays events between UUID drivers, UUID systems and commanders so that none of them references
 * another directly. AddRegistry creates a driver and a system for one Guid and hooks each one,
 * through the protected event accessors, into shared multicast fields. A control or transport
 * event from a driver is forwarded to every hooked system and the reverse. Commands from
 * commanders go to every system, and commands from systems go to every commander. Because each
 * direction is one multicast field, an event reaches all registered peers, not only those sharing
 * its Guid.
 */
using System;
using System.Runtime.CompilerServices;

using BlueLink.Uuid;
using BlueLink.Event.Uuid;
using DalteLix.Interface;

namespace DalteLix.Nexus
{
  internal partial class NexusModule
  {
//#region public
    public void AddRegistry(Guid g, ICustomRegistry cr)                   // PUBLIC
    {
      // The driver and the system share the Guid; only the system also receives the registry.
      UuidDriver ud = new UuidDriver(g);
      Uuid.UuidSystem us = new Uuid.UuidSystem(g, cr);
      // Each add subscribes in both directions; registering the same Guid twice creates a second
      // pair, and every relayed event then reaches both pairs.
      AddUuidDriver(ud);
      AddUuidSystem(us);
    } // PUBLIC

    public void AddCommander(INexusCommander nc)                          // PUBLIC
    {
      // These handlers are added straight to the fields, so they do not pass through the
      // synchronized event accessors.
      MyNexusCommandEventField += nc.NexusCommandHandler;
      nc.NexusCommandEvent += MyNexusCommandHandler;
      MyNexusDebugEventField += nc.NexusDebugHandler;
      MyNexusErrorEventField += nc.NexusErrorHandler;
    } // PUBLIC

    public void RemoveCommander(INexusCommander nc)                       // PUBLIC
    {
      // Each removal mirrors one add in AddCommander; removing a handler that was never added
      // leaves the field unchanged, and a commander added twice needs two removals.
      MyNexusCommandEventField -= nc.NexusCommandHandler;
      nc.NexusCommandEvent -= MyNexusCommandHandler;
      MyNexusDebugEventField -= nc.NexusDebugHandler;
      MyNexusErrorEventField -= nc.NexusErrorHandler;
    } // PUBLIC
//#endregion

//#region protected
    protected void AddUuidDriver(UuidDriver ud)                     // PROTECTED
    {
      // The driver's handlers join the fields that the system-side relays invoke, and the driver's
      // own events are routed to relays that invoke the system-side fields.
      MyDriverTransportEvent += ud.UuidTransportHandler;
      ud.UuidTransportEvent += MyDriverTransportHandler;
      MyDriverControlEvent += ud.UuidControlHandler;
      ud.UuidControlEvent += MyDriverControlHandler;
      // Drivers and systems share these two relays, which pass the sender and arguments through
      // unchanged to the commanders.
      ud.UuidDebugEvent += MyUuidDebugHandler;
      ud.UuidErrorEvent += MyUuidErrorHandler;
    } // PROTECTED

    protected void AddUuidSystem(Uuid.UuidSystem us)                // PROTECTED
    {
      MySystemTransportEvent += us.UuidTransportHandler;
      us.UuidTransportEvent += MySystemTransportHandler;
      MySystemControlEvent += us.UuidControlHandler;
      us.UuidControlEvent += MySystemControlHandler;
      // Systems receive commanders' commands through MySystemCommandEventField, and the systems'
      // own commands are relayed on to the commanders.
      MySystemCommandEvent += us.UuidCommandHandler;
      us.UuidCommandEvent += MySystemCommandHandler;
      us.UuidDebugEvent += MyUuidDebugHandler;
      us.UuidErrorEvent += MyUuidErrorHandler;
    } // PROTECTED

    protected virtual event UuidControlEventDlg MyDriverControlEvent      // PROTECTED
    {
      // Synchronized on an instance accessor locks the whole object, so adds and removes on all of
      // these events are serialized with each other.
      [MethodImpl(MethodImplOptions.Synchronized)]
      add { MyDriverControlEventField += value; }
      [MethodImpl(MethodImplOptions.Synchronized)]
      remove { MyDriverControlEventField -= value; }
    } // PROTECTED
      /// <summary>
      /// Forwards a driver's control event, with its original sender, to all systems; when no
      /// system is hooked the field is null and the event is dropped.
      /// </summary>
      protected virtual void MyDriverControlHandler(object o,     // PROTECTED
        UuidControlEventArgs ea)
      {
        if (MySystemControlEventField != null)
          MySystemControlEventField(o, ea);
      } // PROTECTED

    protected virtual event UuidTransportEventDlg MyDriverTransportEvent   // PROTECTED
    {
      [MethodImpl(MethodImplOptions.Synchronized)]
      add { MyDriverTransportEventField += value; }
      [MethodImpl(MethodImplOptions.Synchronized)]
      remove { MyDriverTransportEventField -= value; }
    } // PROTECTED
      protected virtual void MyDriverTransportHandler(object o,      // PROTECTED
        UuidTransportEventArgs ea)
      {
        if (MySystemTransportEventField != null)
          MySystemTransportEventField(o, ea);
      } // PROTECTED

    protected virtual event UuidControlEventDlg MySystemControlEvent      // PROTECTED
    {
      [MethodImpl(MethodImplOptions.Synchronized)]
      add { MySystemControlEventField += value; }
      [MethodImpl(MethodImplOptions.Synchronized)]
      remove { MySystemControlEventField -= value; }
    } // PROTECTED
      /// <summary>
      /// In the reverse direction, a system's control event reaches every hooked driver, not only
      /// the driver created with the same Guid.
      /// </summary>
      protected virtual void MySystemControlHandler(object o,     // PROTECTED
        UuidControlEventArgs ea)
      {
        if (MyDriverControlEventField != null)
          MyDriverControlEventField(o, ea);
      } // PROTECTED

    protected virtual event UuidTransportEventDlg MySystemTransportEvent   // PROTECTED
    {
      [MethodImpl(MethodImplOptions.Synchronized)]
      add { MySystemTransportEventField += value; }
      [MethodImpl(MethodImplOptions.Synchronized)]
      remove { MySystemTransportEventField -= value; }
    } // PROTECTED
      /// <summary>
      /// A system's transport event reaches every hooked driver in the same way.
      /// </summary>
      protected virtual void MySystemTransportHandler(object o,      // PROTECTED
        UuidTransportEventArgs ea)
      {
        if (MyDriverTransportEventField != null)
          MyDriverTransportEventField(o, ea);
      } // PROTECTED

    protected virtual event UuidErrorEventDlg MyNexusErrorEvent            // PROTECTED
    {
      [MethodImpl(MethodImplOptions.Synchronized)]
      add { MyNexusErrorEventField += value; }
      [MethodImpl(MethodImplOptions.Synchronized)]
      remove { MyNexusErrorEventField -= value; }
    } // PROTECTED

    protected virtual event UuidDebugEventDlg MyNexusDebugEvent            // PROTECTED
    {
      [MethodImpl(MethodImplOptions.Synchronized)]
      add { MyNexusDebugEventField += value; }
      [MethodImpl(MethodImplOptions.Synchronized)]
      remove { MyNexusDebugEventField -= value; }
    } // PROTECTED

    protected virtual event UuidCommandEventDlg MyNexusCommandEvent        // PROTECTED
    {
      [MethodImpl(MethodImplOptions.Synchronized)]
      add { MyNexusCommandEventField += value; }
      [MethodImpl(MethodImplOptions.Synchronized)]
      remove { MyNexusCommandEventField -= value; }
    } // PROTECTED
      /// <summary>
      /// Commands raised by any commander go to every hooked system.
      /// </summary>
      protected virtual void MyNexusCommandHandler(object o,       // PROTECTED
        UuidCommandEventArgs st)
      {
        if (MySystemCommandEventField != null)
          MySystemCommandEventField(o, st);
      } // PROTECTED
  
    /// <summary>
    /// Errors from any driver or system are handed on to all commanders; when none have been added,
    /// the errors are discarded.
    /// </summary>
    protected virtual void MyUuidErrorHandler(object o,             // PROTECTED
      UuidErrorEventArgs st)
    {
      if (MyNexusErrorEventField != null)
        MyNexusErrorEventField(o, st);
    } // PROTECTED
    protected virtual void MyUuidDebugHandler(object o,             // PROTECTED
      UuidDebugEventArgs st)
    {
      if (MyNexusDebugEventField != null)
        MyNexusDebugEventField(o, st);
    } // PROTECTED

    protected virtual event UuidCommandEventDlg MySystemCommandEvent       // PROTECTED
    {
      [MethodImpl(MethodImplOptions.Synchronized)]
      add { MySystemCommandEventField += value; }
      [MethodImpl(MethodImplOptions.Synchronized)]
      remove { MySystemCommandEventField -= value; }
    } // PROTECTED
      /// <summary>
      /// Commands raised by a system go back out to every commander.
      /// </summary>
      protected virtual void MySystemCommandHandler(object o,      // PROTECTED
        UuidCommandEventArgs st)
      {
        if (MyNexusCommandEventField != null)
          MyNexusCommandEventField(o, st);
      } // PROTECTED
    //#endregion
    // System --> Driver
    private UuidControlEventDlg MyDriverControlEventField = null;
    private UuidTransportEventDlg MyDriverTransportEventField = null;
    // Driver --> System
    private UuidControlEventDlg MySystemControlEventField = null;
    private UuidTransportEventDlg MySystemTransportEventField = null;
    // System --> Commander
    private UuidErrorEventDlg MyNexusErrorEventField = null;
    private UuidDebugEventDlg MyNexusDebugEventField = null;
    private UuidCommandEventDlg MyNexusCommandEventField = null;
    // Commander --> System
    private UuidCommandEventDlg MySystemCommandEventField = null;
  } // NEXUSMODULE
} // DalteLix.Nexus
