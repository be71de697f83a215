/*
 * Internal contracts: a socket registry that combines the BlueLink socket interfaces with start,
 * clear, close and per-port add, remove and close calls. Two factories go with it: one creates
 * port servlets, the other creates registries from a UUID, CID and SID.
 */
using System;
using BlueLink.Event.Uuid;

namespace DalteLix.Interface
{
	internal interface ISocketRegistry: 
		BlueLink.Interface.ISocketDriver,
		BlueLink.Interface.ISocketTerminal,
		BlueLink.Interface.ISocketCommander,
		BlueLink.Interface.ISocketError,
		BlueLink.Interface.ISocketData
	{
		void Start();
		void Clear();
		uint GetSID();
		byte[] GetCID();
		void AddPort(int p, IPortServlet ps);
		void RemovePort(int p);
		void Close();
		void ClosePort(int i);
	}
	internal interface ICustomServlet
	{
		IPortServlet Create();
	}
	internal interface ICustomRegistry
	{
		ISocketRegistry Create(Guid uuid, byte[] cid, uint s);
	}
}
