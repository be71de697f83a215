/*
 * Turns raw socket data for one socket id into packets, and sends outgoing packets back out as
 * socket data. Received bytes are fed to a CommonPacket until it reports a complete packet, which
 * is raised as a port packet event together with the stored UUID and CID. Bytes left over after a
 * packet are fed into a new packet within the same call. In the other direction, port packets
 * marked for sending are serialized and raised as socket data events carrying this object's id.
 */
using System;

using DalteLix.Port;

namespace DalteLix.Socket
{
    abstract class SocketMuxer : SocketCore
    {
        protected uint MySID;
        protected Guid MyUUID;
        protected byte[] MyCID;

        /// <summary>
        /// Packet being assembled; it persists across DataReceived events, so one packet can span
        /// several reads.
        /// </summary>
        CommonPacket MyCommonPacket = new CommonPacket();

        public SocketMuxer(uint s) 
        {
            MySID = s;
        }

        // socket event handler
        public override void SocketDataHandler(Object obj, BlueLink.Event.Socket.SocketDataEventArgs ea)
        {
            // Events for other socket ids are ignored.
            if (ea.SID != MySID) return;
            switch (ea.DataType)
            {
                case BlueLink.Event.Socket.SocketDataType.DataReceived:
                    bool next = true;
                    byte[] nextBuffer = ea.Data;
                    int nextOffset = 0;
                    int nextContent = ea.ValidLength;

                    byte[] extra = null; bool status = false;                    
                    
                    while (next)
                    {
                        next = false;
                        // When result is false the loop ends and the same packet object is kept,
                        // so the next DataReceived event continues filling it.
                        bool result = MyCommonPacket.ConstructPacket(nextBuffer, nextOffset, nextContent, ref extra, ref status);
                        if (result)
                        {
                            if (status)
                            {
                                // evoke valid packet
                                this.EvokeMyPortPacket(obj, new Event.Port.PortPacketEventArgs(MyUUID, MyCID, MySID, Event.Port.PortPacketType.PacketReceived, MyCommonPacket));
                                // A fresh object is needed because the completed one was handed to
                                // the event listeners.
                                MyCommonPacket = new CommonPacket();
                                if (extra != null)
                                {
                                    nextBuffer = extra;
                                    nextContent = extra.Length;
                                    // extra and status are passed by ref, so they are cleared
                                    // before the leftover bytes are parsed from offset 0.
                                    extra = null; status = false;
                                    next = true;
                                }
                            }
                            else
                            {
                                // invalid packet; the next bytes start a new one
                                this.EvokeSocketError(obj, new BlueLink.Event.Socket.SocketErrorEventArgs(MySID, BlueLink.Event.Socket.SocketErrorType.ErrorFroPacketInvalid, 0, null));
                                // Any leftover bytes in extra are not parsed on this path, because
                                // next stays false.
                                MyCommonPacket = new CommonPacket();
                            }
                        }
                    }
                    break;
                case BlueLink.Event.Socket.SocketDataType.DataSend:
                    break;
                default:
                    break;
            }
        }

        // port event handler
        protected override void MyPortPacketHandler(Object obj, Event.Port.PortPacketEventArgs ea)
        {
            // Only send requests are forwarded; other packet types, such as PacketReceived, are
            // ignored here.
            if (ea.PacketType != DalteLix.Event.Port.PortPacketType.PacketSend) return;
            byte[] data = ea.Packet.ToByteArray();
            this.EvokeSocketData(obj, new BlueLink.Event.Socket.SocketDataEventArgs(MySID, 
                BlueLink.Event.Socket.SocketDataType.DataSend, data, data.Length));
        }
    }
}
