/*
 * Extends a UUID kernel so that it tracks one socket registry per connection and relays events for
 * its own UUID. Control events from below, such as the listen socket being created, failing or
 * closing, a new connection or a closed socket, are raised again as UuidCommandEvent for
 * subscribers. On a new connection a registry is built through the ICustomRegistry, and when a
 * socket closes the registry with that socket id is removed. Commands from above to create or
 * close the listen socket are passed down as control events. An admin close for all addresses
 * drains and closes every registry, and the shared list is changed only under a lock on the
 * instance.
 */
using BlueLink.Event.Socket;
using BlueLink.Event.Uuid;
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using DalteLix.Event.Port;
using DalteLix.Interface;

namespace DalteLix.Uuid
{
	internal class UuidSystem : BlueLink.Uuid.UuidKernel, IUuidCommander
	{
		public UuidSystem(Guid g, ICustomRegistry cr) : base(g)
		{
			this.MyCustomRegistry = cr;
		}

		/// <summary>
		/// The switch has no cases, so every socket command is ignored here.
		/// </summary>
		protected override void MySocketCommandHandler(object o, SocketCommandEventArgs ea)
		{
			switch (ea.CommandType)
			{
			}
		}

		/// <summary>
		/// Only control events whose UUID matches this instance are acted on; the rest fall through
		/// without effect.
		/// </summary>
		public override void UuidControlHandler(object o, UuidControlEventArgs ea)
		{
			switch (ea.ControlType)
			{
			case UuidControlType.ControlFroListenSocketCreated:
				if (ea.UUID.Equals(this.MyUUID))
				{
					this.EvokeUuidCommand(o, new UuidCommandEventArgs((Guid)this.MyUUID, UuidCommandType.CommandFroListenSocketCreated, null));
					return;
				}
				break;
			case UuidControlType.ControlFroListenSocketCreateFailed:
				if (ea.UUID.Equals(this.MyUUID))
				{
					this.EvokeUuidCommand(o, new UuidCommandEventArgs((Guid)this.MyUUID, UuidCommandType.CommandFroListenSocketCreateFailed, null));
					return;
				}
				break;
			case UuidControlType.ControlFroListenSocketClosed:
				if (ea.UUID.Equals(this.MyUUID))
				{
					this.EvokeUuidCommand(o, new UuidCommandEventArgs((Guid)this.MyUUID, UuidCommandType.CommandFroListenSocketClosed, null));
					return;
				}
				break;
			case UuidControlType.ControlCommTab:
				if (ea.UUID.Equals(this.MyUUID))
				{
					ControlCommTab commtab = ea.CommTab;
					// A new connection adds a registry and a closed socket removes one; any other
					// tab returns at once.
					if (commtab != ControlCommTab.CommFroNewConnect)
					{
						if (commtab != ControlCommTab.CommFroSocketClosed)
						{
							return;
						}
						byte[] cid = null;
						// Scans for the first registry with the closed socket id, then removes it
						// from the list and drops its driver before clearing it. The flag ends the
						// loop right after the match, so the index does not keep walking a list
						// that has just shifted. If nothing matches, cid stays null and the closed
						// command is still raised.
						lock (this)
						{
							ISocketRegistry socketRegistry = null;
							bool searching = true;
							for (int i = 0; i < this.MySocketRegistryList.Count; i++)
							{
								if (!searching)
								{
									break;
								}
								socketRegistry = this.MySocketRegistryList[i];
								if (socketRegistry.GetSID() == ea.SID)
								{
									searching = false;
									cid = socketRegistry.GetCID();
									this.MySocketRegistryList.Remove(socketRegistry);
									this.RemoveSocketDriver(socketRegistry);
									socketRegistry.Clear();
								}
							}
						}
						if (ea.UUID.Equals(this.MyUUID))
						{
							this.EvokeUuidCommand(o, new UuidCommandEventArgs((Guid)this.MyUUID, cid, ea.SID, CommandSocketTab.SocketCommFroClosed, null));
							return;
						}
					}
					else
					{
						bool tagIsBytes = true;
						byte[] buffer = null;
						// A tag that is not a byte array throws on the cast, and the registry is
						// then built with null. A null tag casts without error and also gives
						// null.
						try
						{
							buffer = (byte[])ea.Tag;
						}
						catch (Exception)
						{
							tagIsBytes = false;
						}
						ISocketRegistry newRegistry = null;
						if (tagIsBytes)
						{
							newRegistry = this.MyCustomRegistry.Create((Guid)this.MyUUID, buffer, ea.SID);
						}
						else
						{
							newRegistry = this.MyCustomRegistry.Create((Guid)this.MyUUID, null, ea.SID);
						}
						// The registry is listed and given a driver before the created command is
						// raised, and Start is called only after subscribers have seen it.
						lock (this)
						{
							this.MySocketRegistryList.Add(newRegistry);
							this.AddSocketDriver(newRegistry);
						}
						if (ea.UUID.Equals(this.MyUUID))
						{
							this.EvokeUuidCommand(o, new UuidCommandEventArgs((Guid)this.MyUUID, buffer, ea.SID, CommandSocketTab.SocketCommFroCreated, null));
						}
						newRegistry.Start();
						return;
					}
				}
				break;
			default:
				return;
			}
		}

		/// <summary>
		/// Synchronized accessors lock on the instance, the same monitor used by the lock(this)
		/// blocks.
		/// </summary>
		public virtual event UuidCommandEventDlg UuidCommandEvent
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				this.uuidCommandEventHandlers += value;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				this.uuidCommandEventHandlers -= value;
			}
		}

		/// <summary>
		/// Passes the command to every subscriber; with none, it is dropped.
		/// </summary>
		protected virtual void EvokeUuidCommand(object o, UuidCommandEventArgs ea)
		{
			if (this.uuidCommandEventHandlers != null)
			{
				this.uuidCommandEventHandlers(o, ea);
			}
		}

		/// <summary>
		/// A create request is forwarded only when its UUID matches, while a close request is
		/// forwarded without that check. An admin close for all addresses drains the list, and
		/// every other command returns.
		/// </summary>
		public virtual void UuidCommandHandler(object o, UuidCommandEventArgs ea)
		{
			switch (ea.CommandType)
			{
			case UuidCommandType.CommandToListenSocketCreate:
				if (!ea.UUID.Equals(this.MyUUID))
				{
					return;
				}
				this.EvokeUuidControl(this, new UuidControlEventArgs(this.MyUUID, UuidControlType.ControlToListenSocketCreate, null));
				return;
			case UuidCommandType.CommandToListenSocketToClose:
				this.EvokeUuidControl(this, new UuidControlEventArgs(this.MyUUID, UuidControlType.ControlToListenSocketToClose, null));
				return;
			case UuidCommandType.CommandFroListenSocketClosed:
				return;
			case UuidCommandType.CommandAdminTab:
			{
				if (ea.AdminTab != CommandAdminTab.AdminToClose)
				{
					return;
				}
				if (ea.AddressType == PortAddressType.AddressAll)
				{
					// Removes one registry per lock and rechecks the count inside it, since
					// another thread may empty the list; the lock is this instance's, the one the
					// add and remove take. Close runs outside the lock.
					while (this.MySocketRegistryList.Count > 0)
					{
						ISocketRegistry socketRegistry = null;
						lock (this)
						{
							if (this.MySocketRegistryList.Count > 0)
							{
								socketRegistry = this.MySocketRegistryList[0];
								this.MySocketRegistryList.RemoveAt(0);
							}
						}
						if (socketRegistry != null)
						{
							// Uses Close here, where the socket-closed path calls Clear.
							socketRegistry.Close();
							this.RemoveSocketDriver(socketRegistry);
						}
					}
				}
				break;
			}
			default:
				return;
			}
		}

		/// <summary>
		/// Delegate chain behind UuidCommandEvent.
		/// </summary>
		private UuidCommandEventDlg uuidCommandEventHandlers;

		/// <summary>
		/// Registries for current connections, looked up by socket id with a linear scan. They are
		/// added and removed only inside lock(this).
		/// </summary>
		private List<ISocketRegistry> MySocketRegistryList = new List<ISocketRegistry>();

		/// <summary>
		/// Factory that builds a registry from this UUID, the connection bytes and the socket id.
		/// </summary>
		private ICustomRegistry MyCustomRegistry;
	}
}
