/*
 * Runs the server side of one port's connection as a state machine driven by packets.
 * PortPacketHandler feeds each packet addressed to this local ID through StateUpdate, which walks
 * the handshake (SYN, SYNACK, forward ACK) into ESTABLISHED, then either close sequence into
 * SHUTDOWN, or into INVALID on any unexpected packet. Data received while established goes up to
 * the attached servlet through the data event. Data the servlet sends comes back through
 * MyPortDataHandler, which numbers it and sends it as a packet if the client's window allows. Each
 * state change is announced through the control event after the lock is released.
 */
using System;
using System.Security.Cryptography;
using DalteLix.Event.Port;
using DalteLix.Socket;
using DalteLix.Utils;

namespace DalteLix.Port
{
    // This is an EVENT Driven State Machine

    public class PortTransport : PortFactory
    {
        protected Guid MyUUID;
        protected byte[] MyCID;
        protected uint MySID;

        // client state info
        private int MyServerSequenceSend;
        /// <summary>
        /// MyServerSequenceSend is the number of the last packet this side sent, and
        /// MyClientSequenceReceived that of the last packet accepted from the client. Each packet
        /// the client sends must carry exactly that number plus one, or the port goes INVALID.
        /// </summary>
        private int MyClientSequenceReceived;
        private int MyClientAcknowledgeSend;
        private int MyServerAcknowledgeReceived;
        private int MyClientMore;
        /// <summary>
        /// Set only by ReadUpdate, as the client's last acknowledge plus its window. It stays 0
        /// until the forward ACK, so nothing can be sent before that.
        /// </summary>
        private int MyServerSendLimit;

        // default is 10, unless read from client(but 0 is meaningless).
        private int MyClientWindow;
        // default is 10
        private int MyServerWindow;

        // current state
        private int MyCurrentState;

        /// <summary>
        /// All state changes happen under lock(this) in PortPacketHandler and StartClose; DataSend
        /// and DataSendAll also check the state, and send, under that lock.
        /// </summary>
        public PortTransport(int local)
            : base(local)
        {
            // default state machine
            MyClientWindow = 10;
            MyServerWindow = 10;
            // A new port ignores every packet until Listen moves it to ST_LISTEN; PortService
            // calls Listen at the end of its constructor.
            MyCurrentState = SERVER_STATE.ST_CLOSED;
        }

        public void Listen()
        {
            MyCurrentState = SERVER_STATE.ST_LISTEN;
        }

        /// <summary>
        /// Handles data the attached servlet raises. DataSend reaches only the port whose UUID,
        /// CID, local and remote IDs all match; DataSendAll needs only the UUID. In both, the
        /// packet is built and sent only when the port is ESTABLISHED and the window leaves room;
        /// otherwise the data is dropped, as nothing is queued.
        /// </summary>
        protected override void MyPortDataHandler(Object o, PortDataEventArgs ea)
        {
            CommonPacket tempPacket = null;
            PortDataType type = ea.DataType;

            // Lifetime of data inside of sequence is beyond our control, creator owns it
            switch (type)
            {
                default:
                    break;

                case PortDataType.DataSend:
                    // Send target is just us check it out
                    lock (this)
                    {
                        if (ea.UUID.Equals(MyUUID) &&
                             Equal.ByteArrays(ea.CID, MyCID) &&
                             ea.LID == MyLocalID &&
                             ea.RID == MyRemoteID)
                        {
                            // Window check, e.g. ISN 500 and a forward ACK acknowledging 501 with
                            // window 10: the limit is 511, so packets 501 to 510 go out and an
                            // eleventh is dropped until a later client packet raises the limit. A
                            // window of 0 gives limit 501 and allows none.
                            if ((MyServerSequenceSend + 1) < MyServerSendLimit)
                                if (SERVER_STATE.ST_ESTABLISHED == MyCurrentState)
                                {
                                    MyServerSequenceSend++;                         // for next one!
                                    // Each data packet also acknowledges the client's last
                                    // sequence number plus one.
                                    MyClientAcknowledgeSend = MyClientSequenceReceived + 1;

                                    tempPacket = new CommonPacket();
                                    tempPacket.SetData(MyRemoteID, MyLocalID, ea.UserPacketType, MyServerSequenceSend, MyClientAcknowledgeSend, MyServerWindow, ea.More, ea.Data);
                                }
                        }

                        // Sent under the same lock that numbered it, as the control packets are,
                        // so packets leave in the order of their sequence numbers.
                        if (tempPacket != null)
                            SendPacket(tempPacket);
                    }
                    break;

                case PortDataType.DataSendAll:
                    tempPacket = null;

                    // Deviation here WE ALL know about our global ID's
                    lock (this)
                    {
                        // Only the UUID is compared, so any port that receives this event sends
                        // the data whatever its CID and IDs.
                        if (ea.UUID.Equals(MyUUID))
                        {
                            if ((MyServerSequenceSend + 1) < MyServerSendLimit)
                                if (SERVER_STATE.ST_ESTABLISHED == MyCurrentState)
                                {
                                    tempPacket = new CommonPacket();

                                    MyServerSequenceSend++;                         // for next one!
                                    MyClientAcknowledgeSend = MyClientSequenceReceived + 1;

                                    tempPacket.SetData(MyRemoteID, MyLocalID, ea.UserPacketType, MyServerSequenceSend, MyClientAcknowledgeSend, MyServerWindow, ea.More, ea.Data);
                                }
                        }

                        if (tempPacket != null)
                            SendPacket(tempPacket);
                    }

                    break;

                case PortDataType.DataReceived:
                    break;
            }
        }

        /// <summary>
        /// Handles one packet from the socket side; null packets, and packets whose destination is
        /// not this local ID, leave the port unchanged.
        /// </summary>
        public override void PortPacketHandler(Object o, PortPacketEventArgs ea)
        {
            bool consume_flag = false;
            int prev_state = 0, curr_state = 0;

            // Save the state stuff is here
            lock (this)
            {
                if (ea.Packet != null)
                    if (ea.Packet.GetDestination() == MyLocalID)
                    {
                        // A packet is passed up only if the port was in ESTABLISHED or
                        // LDIS_FIN_SENT before it and is still in one of them after it. Every
                        // packet handled in LDIS_FIN_SENT moves the state on, so in effect only
                        // data that leaves the port ESTABLISHED is passed up. Handshake, FIN and
                        // ACK packets never are.
                        bool prev_flag = ((SERVER_STATE.ST_ESTABLISHED == MyCurrentState) ||
                                           (SERVER_STATE.ST_LDIS_FIN_SENT == MyCurrentState));
                        prev_state = MyCurrentState;
                        StateUpdate(ea.Packet);
                        curr_state = MyCurrentState;

                        bool curr_flag = ((SERVER_STATE.ST_ESTABLISHED == MyCurrentState) ||
                                           (SERVER_STATE.ST_LDIS_FIN_SENT == MyCurrentState));
                        consume_flag = (prev_flag && curr_flag);
                    }
            }

            // Notify Receipt Of Packets to next guy
            if (consume_flag)
                // Notify ILINK
                ReceivedData(ea.Packet);

            // The data notice comes before the state notice, and both run after the lock is
            // released. A packet that crosses several states in one StateUpdate call, e.g. LISTEN
            // through SYN_RCVD to SYNACK_SENT, raises one notice, for the final state only.
            if (prev_state != curr_state)
                // Notify Listeners
                NotifyStateChange(prev_state, curr_state);
        }

        protected override void MyPortControlHandler(Object o, PortControlEventArgs ea)
        {
        }

        // Outbound means close !!... 
        public bool StartClose()
        {
            // Starts a close from this side. Only in ESTABLISHED does it send a FIN with the next
            // sequence number and move to LDIS_FIN_SENT; in any other state it returns false and
            // sends nothing. This move raises no state-change notice, and the FIN goes out after
            // the lock is released.
            CommonPacket tempPacket = null;

            lock (this)
            {
                if (SERVER_STATE.ST_ESTABLISHED == MyCurrentState)
                {
                    MyClientAcknowledgeSend = MyClientSequenceReceived + 1;

                    MyServerSequenceSend++;

                    tempPacket = new CommonPacket();
                    tempPacket.SetData(MyRemoteID, MyLocalID, PACKET_TYPE.COMM.P_FIN, MyServerSequenceSend, MyClientAcknowledgeSend, MyServerWindow, 0, (byte[])null);

                    MyCurrentState = SERVER_STATE.ST_LDIS_FIN_SENT;
                }
                else
                    return false;
            }

            if (tempPacket != null)
                return SendPacket(tempPacket);

            return false;
        }

        public int GetCurrentState()
        {
            return MyCurrentState;
        }

        public bool IsEstablished()
        {
            // Established? no pending states
            return (SERVER_STATE.ST_ESTABLISHED == MyCurrentState);
        }

        public bool IsShutDown()
        {
            // ShutDown? no pending states
            return (SERVER_STATE.ST_SHUTDOWN == MyCurrentState);
        }

        public bool IsInvalid()
        {
            // Packet dropped or incorrect info, close port!!!
            return (SERVER_STATE.ST_INVALID == MyCurrentState);
        }

        /// <summary>
        /// False only in INVALID, SHUTDOWN, CLOSED and LISTEN, so the handshake and closing states
        /// count as connected.
        /// </summary>
        public bool IsConnected()
        {
            if (SERVER_STATE.ST_INVALID == MyCurrentState)
                return false;

            if (SERVER_STATE.ST_SHUTDOWN == MyCurrentState)
                return false;

            if (SERVER_STATE.ST_CLOSED == MyCurrentState)
                return false;

            if (SERVER_STATE.ST_LISTEN == MyCurrentState)
                return false;

            return true;
        }

        // MACROS===============================================
        private bool SendPacket(CommonPacket cp)
        {
            // Hands the packet to PortPacketEvent for the socket side to send, and returns true
            // whether or not a handler is attached. Every caller but StartClose holds lock(this)
            // here, so those handlers run under that lock.
            EvokePortPacket(this, new PortPacketEventArgs(MyUUID, MyCID, MySID, PortPacketType.PacketSend, cp));
            return true;
        }

        private bool ReceivedData(CommonPacket cp)
        {
            // Raises the data event with the whole received packet; AttachPortData subscribes the
            // servlet's PortDataHandler to it.
            EvokeMyPortData(this, new PortDataEventArgs(MyUUID, MyCID, MySID, cp, null));
            return true;
        }

        // uniform value in [minValue, maxValue)
        private static int NextSequence(int minValue, int maxValue)
        {
            // Rejection sampling, so every value is equally likely. limit is the largest multiple
            // of range not above uint.MaxValue, and draws at or above it are retried. For 255 and
            // 32767, range is 32512 and limit is 4294965248, so 2048 of the 2^32 draws are
            // retried; a draw of 40000 gives 255 + 40000 % 32512 = 7743. maxValue must exceed
            // minValue, since equal values give a range of 0 and the modulo throws.
            uint range = (uint)(maxValue - minValue);
            uint limit = uint.MaxValue - (uint.MaxValue % range);
            byte[] buffer = new byte[4];
            uint r;

            using (RandomNumberGenerator rng = RandomNumberGenerator.Create())
            {
                do
                {
                    rng.GetBytes(buffer);
                    r = BitConverter.ToUInt32(buffer, 0);
                } while (r >= limit);
            }

            return minValue + (int)(r % range);
        }

        // Window == 0 sent it is a Keep Alive
        private void ReadUpdate(CommonPacket InputPacket)
        {
            // Takes the client's sequence, acknowledge, window and more values from an accepted
            // packet and recomputes the send limit. For example, acknowledge 1001 with window 10
            // gives limit 1011, while window 0 makes the limit equal the acknowledge, so no data
            // goes out until a later packet opens the window.
            MyClientSequenceReceived = InputPacket.GetSequence();
            MyServerAcknowledgeReceived = InputPacket.GetAcknowledge();
            MyClientWindow = InputPacket.GetWindow();
            MyClientMore = InputPacket.GetMore();

            MyServerSendLimit = MyServerAcknowledgeReceived + MyClientWindow;
        }

        // returns current state now entered
        private int StateUpdate(CommonPacket InputPacket)
        {
            // Moves the state machine for one packet. When a case moves to a state that needs no
            // further packet, it sets LoopFlag so that state runs at once on the same packet; a
            // case that leaves the port waiting for the client clears it. CLOSED, SHUTDOWN,
            // INVALID and unknown states change nothing, so once SHUTDOWN or INVALID is reached,
            // later packets are ignored.
            bool LoopFlag = true;

            while (LoopFlag)
            {
                switch (MyCurrentState)
                {
                    default:
                        LoopFlag = false;
                        break;

                    case SERVER_STATE.ST_CLOSED:
                        LoopFlag = false;
                        break;

                    case SERVER_STATE.ST_LISTEN:
                        LoopFlag = false;
                        // Only a SYN opens the connection: the client's source and sequence number
                        // are kept. Any other packet makes the port INVALID.
                        if (PACKET_TYPE.COMM.P_SYN == InputPacket.GetPacketType())              // SYN
                        {
                            LoopFlag = true;

                            MyRemoteID = InputPacket.GetSource();
                            MyClientSequenceReceived = InputPacket.GetSequence();

                            MyCurrentState = SERVER_STATE.ST_CON_SYN_RCVD;
                        }
                        else
                        {
                            MyCurrentState = SERVER_STATE.ST_INVALID;
                        }
                        break;

                    case SERVER_STATE.ST_CON_SYN_RCVD:
                        // Picks the server's initial sequence number in [255, 32767) and answers
                        // with a SYNACK acknowledging the client's sequence plus one. For example,
                        // client SYN 100 and ISN 500 give a SYNACK with sequence 500 and
                        // acknowledge 101.
                        LoopFlag = false;

                        // server ISN
                        MyServerSequenceSend = NextSequence(255, 32767);
                        MyClientAcknowledgeSend = MyClientSequenceReceived + 1;

                        CommonPacket synack_packet = new CommonPacket();
                        synack_packet.SetData(MyRemoteID, MyLocalID, PACKET_TYPE.COMM.P_SYNACK, MyServerSequenceSend, MyClientAcknowledgeSend, MyServerWindow, 0, (byte[])null);

                        SendPacket(synack_packet);
                        MyCurrentState = SERVER_STATE.ST_CON_SYNACK_SENT;
                        break;

                    case SERVER_STATE.ST_CON_SYNACK_SENT:
                        LoopFlag = false;
                        int client_expect = MyClientSequenceReceived + 1;
                        int server_expect = MyServerSequenceSend + 1;
                        // The forward ACK must carry the client's next number and acknowledge the
                        // ISN plus one, e.g. sequence 101 and acknowledge 501 after the example
                        // above. It is the first packet whose window and acknowledge set the send
                        // limit.
                        if ((InputPacket.GetSequence() == client_expect) && (InputPacket.GetAcknowledge() == server_expect) && (PACKET_TYPE.COMM.P_FWDACK == InputPacket.GetPacketType()))   // forward ACK
                        {
                            LoopFlag = true;
                            ReadUpdate(InputPacket);
                            MyCurrentState = SERVER_STATE.ST_CON_FWDACK_RCVD;
                        }
                        else
                        {
                            MyCurrentState = SERVER_STATE.ST_INVALID;
                        }
                        break;

                    case SERVER_STATE.ST_CON_FWDACK_RCVD:
                        LoopFlag = false;
                        MyCurrentState = SERVER_STATE.ST_ESTABLISHED;
                        break;

                    case SERVER_STATE.ST_ESTABLISHED:
                        LoopFlag = false;
                        int client_expect2 = MyClientSequenceReceived + 1;

                        if (InputPacket.GetSequence() == client_expect2)
                        {
                            // In-order packets of a data type (P_DATA or above) or a FIN are
                            // accepted and update the counters. Any other type, or any sequence
                            // other than the expected one, a repeat included, makes the port
                            // INVALID.
                            if ((InputPacket.GetPacketType() >= PACKET_TYPE.P_DATA) || (InputPacket.GetPacketType() == PACKET_TYPE.COMM.P_FIN))     // FIN
                            {
                                ReadUpdate(InputPacket);
                                if (InputPacket.GetPacketType() == PACKET_TYPE.COMM.P_FIN)                                            // FIN
                                {
                                    LoopFlag = true;
                                    MyCurrentState = SERVER_STATE.ST_RDIS_FIN_RCVD;
                                }
                            }
                            else
                            {
                                MyCurrentState = SERVER_STATE.ST_INVALID;
                            }
                        }
                        else
                        {
                            MyCurrentState = SERVER_STATE.ST_INVALID;
                        }
                        break;

                    case SERVER_STATE.ST_RDIS_FIN_RCVD:
                        // A client FIN is answered with an ACK and then a FIN of its own, each
                        // taking the next server sequence number, in one pass; the port then waits
                        // in RDIS_FIN_SENT for the client's final ACK.
                        LoopFlag = true;

                        MyServerSequenceSend++;
                        MyClientAcknowledgeSend = MyClientSequenceReceived + 1;

                        CommonPacket ack_packet = new CommonPacket();
                        ack_packet.SetData(MyRemoteID, MyLocalID, PACKET_TYPE.COMM.P_ACK, MyServerSequenceSend, MyClientAcknowledgeSend, MyServerWindow, 0, (byte[])null);

                        SendPacket(ack_packet);
                        MyCurrentState = SERVER_STATE.ST_RDIS_ACK_SENT;
                        break;

                    case SERVER_STATE.ST_RDIS_ACK_SENT:
                        LoopFlag = false;
                        MyClientAcknowledgeSend = MyClientSequenceReceived + 1;
                        MyServerSequenceSend++;

                        CommonPacket finack_packet = new CommonPacket();
                        finack_packet.SetData(MyRemoteID, MyLocalID, PACKET_TYPE.COMM.P_FIN, MyServerSequenceSend, MyClientAcknowledgeSend, MyServerWindow, 0, (byte[])null);

                        SendPacket(finack_packet);
                        MyCurrentState = SERVER_STATE.ST_RDIS_FIN_SENT;
                        break;

                    case SERVER_STATE.ST_RDIS_FIN_SENT:
                        LoopFlag = false;
                        int client_expect3 = MyClientSequenceReceived + 1;

                        // The client's final ACK ends the remote close; the loop then moves
                        // through RDIS_ACK_RCVD to SHUTDOWN.
                        if ((client_expect3 == InputPacket.GetSequence()) && (InputPacket.GetPacketType() == PACKET_TYPE.COMM.P_ACK))    // ACK
                        {
                            LoopFlag = true;
                            ReadUpdate(InputPacket);
                            MyCurrentState = SERVER_STATE.ST_RDIS_ACK_RCVD;
                        }
                        else
                        {
                            MyCurrentState = SERVER_STATE.ST_INVALID;
                        }
                        break;

                    case SERVER_STATE.ST_RDIS_ACK_RCVD:
                        LoopFlag = false;
                        MyCurrentState = SERVER_STATE.ST_SHUTDOWN;
                        break;

                    case SERVER_STATE.ST_LDIS_FIN_SENT:
                        LoopFlag = false;
                        int client_expect4 = MyClientSequenceReceived + 1;

                        if (client_expect4 == InputPacket.GetSequence())
                        {
                            // After this side's FIN, an ACK leads to LDIS01, where the client's
                            // FIN is still awaited. A FIN or a data packet leads to LDIS02, where
                            // this side acknowledges at once and waits for one more ACK.
                            if ((InputPacket.GetPacketType() == PACKET_TYPE.COMM.P_ACK) || (InputPacket.GetPacketType() == PACKET_TYPE.COMM.P_FIN) || (InputPacket.GetPacketType() >= PACKET_TYPE.P_DATA))   // ACK, FIN
                            {
                                ReadUpdate(InputPacket);
                                if (InputPacket.GetPacketType() == PACKET_TYPE.COMM.P_ACK)                                                                              // ACK
                                    MyCurrentState = SERVER_STATE.ST_LDIS01_ACK_RCVD;
                                else
                                {
                                    LoopFlag = true;
                                    MyCurrentState = SERVER_STATE.ST_LDIS02_FIN_RCVD;
                                }
                            }
                            else
                            {
                                // raise a packet invalid message
                                MyCurrentState = SERVER_STATE.ST_INVALID;
                            }
                        }
                        else
                        {
                            //  raise a packet sequence invalid message
                            MyCurrentState = SERVER_STATE.ST_INVALID;
                        }
                        break;

                    // Shutdown semantics
                    case SERVER_STATE.ST_LDIS01_ACK_RCVD:
                        LoopFlag = false;
                        int client_expect5 = MyClientSequenceReceived + 1;
                        // Once the client's FIN follows its ACK, this side sends an ACK and the
                        // loop runs on through LDIS01_ACK_SENT straight to SHUTDOWN.
                        if ((client_expect5 == InputPacket.GetSequence()) && (InputPacket.GetPacketType() == PACKET_TYPE.COMM.P_FIN))    // FIN
                        {
                            LoopFlag = true;
                            ReadUpdate(InputPacket);
                            MyCurrentState = SERVER_STATE.ST_LDIS01_FIN_RCVD;
                        }
                        else
                        {
                            //  raise a packet sequence invalid message
                            MyCurrentState = SERVER_STATE.ST_INVALID;
                        }
                        break;

                    case SERVER_STATE.ST_LDIS01_FIN_RCVD:
                        LoopFlag = true;

                        // finack ME
                        MyClientAcknowledgeSend = MyClientSequenceReceived + 1;
                        MyServerSequenceSend++;

                        CommonPacket finack_ME = new CommonPacket();
                        finack_ME.SetData(MyRemoteID, MyLocalID, PACKET_TYPE.COMM.P_ACK, MyServerSequenceSend, MyClientAcknowledgeSend, MyServerWindow, 0, (byte[])null);

                        SendPacket(finack_ME);
                        MyCurrentState = SERVER_STATE.ST_LDIS01_ACK_SENT;
                        break;

                    case SERVER_STATE.ST_LDIS01_ACK_SENT:
                        // FINACK received
                        LoopFlag = false;
                        MyCurrentState = SERVER_STATE.ST_SHUTDOWN;
                        break;

                    // TCP semantics
                    case SERVER_STATE.ST_LDIS02_FIN_RCVD:
                        LoopFlag = false;
                        // finack ME
                        MyClientAcknowledgeSend = MyClientSequenceReceived + 1;
                        MyServerSequenceSend++;

                        CommonPacket finack_ME2 = new CommonPacket();
                        finack_ME2.SetData(MyRemoteID, MyLocalID, PACKET_TYPE.COMM.P_ACK, MyServerSequenceSend, MyClientAcknowledgeSend, MyServerWindow, 0, (byte[])null);

                        SendPacket(finack_ME2);
                        MyCurrentState = SERVER_STATE.ST_LDIS02_ACK_SENT;
                        break;

                    case SERVER_STATE.ST_LDIS02_ACK_SENT:
                        //  closing
                        LoopFlag = false;
                        int client_expect6 = MyClientSequenceReceived + 1;

                        if ((client_expect6 == InputPacket.GetSequence()) && (InputPacket.GetPacketType() == PACKET_TYPE.COMM.P_ACK))    // ACK
                        {
                            LoopFlag = true;
                            ReadUpdate(InputPacket);
                            MyCurrentState = SERVER_STATE.ST_LDIS02_ACK_RCVD;
                        }
                        else
                            MyCurrentState = SERVER_STATE.ST_INVALID;
                        break;

                    case SERVER_STATE.ST_LDIS02_ACK_RCVD:
                        // closing
                        LoopFlag = false;
                        MyCurrentState = SERVER_STATE.ST_SHUTDOWN;
                        break;
                } // end switch
            } // end while

            return MyCurrentState;
        }

        // For Control !!! and Test
        public void NotifyStateChange(int previous, int current)
        {
            // Raises the control event for a change of state. ESTABLISHED, INVALID and SHUTDOWN
            // have their own tabs, which PortServlet reads as connect and as close; any other
            // state goes out as StateChanged with the new state number attached. Equal arguments
            // raise nothing.
            if (previous != current)
            {
                switch (current)
                {
                    case SERVER_STATE.ST_ESTABLISHED:
                        // launch ILINK
                        EvokeMyPortControl(this, new PortControlEventArgs(MyUUID, MyCID, MySID, MyRemoteID, MyLocalID, PortAddressType.AddressPort, ControlStateTab.StateEstablished, null));
                        break;

                    case SERVER_STATE.ST_INVALID:
                        EvokeMyPortControl(this, new PortControlEventArgs(MyUUID, MyCID, MySID, MyRemoteID, MyLocalID, PortAddressType.AddressPort, ControlStateTab.StateInvalid, null));
                        break;

                    case SERVER_STATE.ST_SHUTDOWN:
                        EvokeMyPortControl(this, new PortControlEventArgs(MyUUID, MyCID, MySID, MyRemoteID, MyLocalID, PortAddressType.AddressPort, ControlStateTab.StateShutdown, null));
                        break;

                    default:
                        EvokeMyPortControl(this, new PortControlEventArgs(MyUUID, MyCID, MySID, MyRemoteID, MyLocalID, PortAddressType.AddressPort, ControlStateTab.StateChanged, current));
                        break;
                }
            }
        }
    }
}
