/*
 * Serves one accepted client socket. Procedure receives up to 512 bytes into a native buffer,
 * copies them into a fresh managed array and raises them as received data. Outgoing data arrives
 * through SocketDataHandler, is copied into a second native buffer in 512-byte chunks and sent by
 * a loop that resends partial writes. A ControlToNewConnect control naming this socket starts its
 * thread, ControlToSocketClose stops it, and Dispose frees both native buffers.
 */
namespace BlueLink.Socket {
    /// <summary>
    /// Client socket thread.
    /// </summary>
    public partial class SocketManager : SocketDriver {

        /// <summary>
        /// Constructors.
        /// </summary>
        public unsafe SocketManager(uint s) : base(s)
        {
            MyBufferLength = 512;
            // Fields start null so that, if an allocation throws, CleanUp_private frees only what
            // was actually allocated.
            MyRecvBuffer = null;
            MySendBuffer = null;
            MyWriteLock = null;
            
            // Stays false unless every allocation succeeds; the finally block then disposes the
            // half-built object instead of leaving the first buffer allocated.
            bool YesNoGood= false;
            try {
                MyRecvBuffer = (sbyte*)Module1.@new((uint)MyBufferLength);
                MySendBuffer = (sbyte*)Module1.@new((uint)MyBufferLength);
                
                MyWriteLock = new object();
                
                YesNoGood = true;
            }
            finally {
                if (! YesNoGood)
                    Dispose(true);
            }
        }



        /// <summary>
        /// Clean up.
        /// </summary>
        unsafe void CleanUp_private() {
            // Each pointer is deleted and then set to null, so a second Dispose finds null and
            // frees nothing twice.
            sbyte* recvBuffer = MyRecvBuffer;
            if (recvBuffer != null) {
                Module1.delete(recvBuffer);
                MyRecvBuffer = null;
            }

            sbyte* sendBuffer = MySendBuffer;
            if (sendBuffer != null) {
                Module1.delete(sendBuffer);
                MySendBuffer = null;
            }
        }

        /// <summary>
        /// Dispose.
        /// </summary>
        protected override void Dispose(bool c) {
            // Native buffers are freed only on the disposing path, and base Dispose still runs
            // afterwards through finally.
            if (! c) { base.Dispose(false); return; }
            try {
                    CleanUp_private();
            }
            finally { base.Dispose (true); }
        }

        /// <summary>
        /// Main handling function.
        /// </summary>
        /// <returns></returns>
        unsafe protected override bool Procedure() {
            // ReadSocket gives 0 when the peer closes and -1 on a socket error or exception; in
            // either case Procedure returns false and raises no data.
            int iByteL = ReadSocket ();
            if (iByteL <= 0) return false; // serious socket error
            if (0 < iByteL) {
                // A new array of exactly the bytes read is handed out, so handlers may keep it
                // while the next recv reuses the native buffer.
                byte [] iRecvData = new byte[iByteL];
                CopyToManaged (MyRecvBuffer, iRecvData, 0, iByteL);

                // Exceptions thrown by data handlers are swallowed, so a failing subscriber does
                // not end the connection's reading.
                try {
                    EvokeSocketData (this, new Event.Socket.SocketDataEventArgs(MySID, 
                        Event.Socket.SocketDataType.DataReceived, iRecvData, iRecvData.Length));
                }
                catch{
                }
            }

            return true;
        }

        /// <summary>
        /// After Thread is started.
        /// </summary>
        protected override void ThreadStarted() {
            // The sender is this manager; UuidDriver compares it against its listener to file the
            // notice as a client's.
            EvokeSocketCommand(this, new Event.Socket.SocketCommandEventArgs(MySID, 
                Event.Socket.CommandThreadTab.ThreadStarted, null));
        }
        
        /// <summary>
        /// After Thread is stoped.
        /// </summary>
        protected override void ThreadStopped() {
            EvokeSocketCommand(this, new Event.Socket.SocketCommandEventArgs(MySID, 
                Event.Socket.CommandThreadTab.ThreadStopped, null));
        }

        /// <summary>
        /// Read data from Socket.
        /// </summary>
        /// <returns>bytes readed from socket</returns>
        unsafe int ReadSocket() {
            int iByteL=0;
            try {
                iByteL = Module1.recv (MySID, MyRecvBuffer, MyBufferLength, 0);
            }
            catch {
                return -1;
            }
            return iByteL;
        }

        /// <summary>
        /// Write data to Socket.
        /// </summary>
        /// <returns>true OK; false fails</returns>
        unsafe bool WriteSocket(int iByteL) {
            if (0 == iByteL) return true;
            int iNowL = 0, iPre = 0;
            try {
                // send may take fewer bytes than asked, so the rest is resent from offset iNowL;
                // 300 bytes sent as 200 then 100 end with iNowL 300 and true. A -1 result ends the
                // loop and yields false.
                while (iByteL > iNowL && -1 != iPre) {
                    iPre = Module1.send(MySID, MySendBuffer + iNowL, iByteL - iNowL, 0);
                    iNowL += iPre;
                }
            }
            catch {
                return false;
            }
            return -1 != iPre;
        }

        /// <summary>
        /// Copy to managed byte array
        /// </summary>
        /// <param name="iBuffer">buffer to read</param>
        /// <param name="iData">byte array</param>
        /// <param name="iOff">offset</param>
        /// <param name="iCount">count to copy</param>
        unsafe void CopyToManaged(sbyte* iBuffer, byte [] iData, int iOff, int iCount) {
            // Copies iCount bytes from the start of the native buffer into iData from index iOff;
            // iOff 512 and iCount 3 fill iData[512..514] from buffer bytes 0..2.
            if (0 < iCount) {
            for (int i = iOff; iCount > 0; --iCount, i++)
                iData[i] = (byte)*(iBuffer + i - iOff);
            }
        }

        /// <summary>
        /// Copy from managed byte array
        /// </summary>
        /// <param name="iData">byte array</param>
        /// <param name="iBuffer">buffer to write</param>
        /// <param name="iOff">offset</param>
        /// <param name="iCount">count to copy</param>
        unsafe void CopyFromManaged(byte [] iData, sbyte* iBuffer, int iOff, int iCount) {
            if (0 < iCount) {
            // iData is read from iOff onwards and written into the buffer from its start.
            for (int i = iOff; iCount > 0; --iCount, i++)
                *(iBuffer + i - iOff) = (sbyte)iData[i];
            }
        }

        /// <summary>
        /// Handling SocketCommand event
        /// </summary>
        /// <param name="o"></param>
        /// <param name="ea"></param>
        public override void SocketCommandHandler(object o, Event.Socket.SocketCommandEventArgs ea) {
        }

        /// <summary>
        /// Handling SocketControl event
        /// </summary>
        /// <param name="o"></param>
        /// <param name="ea"></param>
        public override void SocketControlHandler(object o, Event.Socket.SocketControlEventArgs ea) {
            // Start and stop requests are serialized on this object, so two controls cannot start
            // or stop the thread at once.
            lock(this) {
            switch (ea.ControlType) 
            {
            case Event.Socket.SocketControlType.ControlToNewConnect:
                uint useMySID = MySID;
                // Only a control naming this socket's SID is acted on; any other is ignored.
                if (ea.SID == useMySID) {
                    EvokeSocketDebug(this, new Event.Socket.SocketDebugEventArgs(useMySID, 
                        Event.Socket.SocketDebugType.DebugLog, 0, "SMgr Control Start", null));
                    StartThread(); 
                }
                break;


            case Event.Socket.SocketControlType.ControlToSocketClose:
                uint useMySID2 = MySID;
                if (ea.SID == useMySID2) {
                    EvokeSocketDebug(this, new Event.Socket.SocketDebugEventArgs(useMySID2, 
                        Event.Socket.SocketDebugType.DebugLog, 0, "SMgr ControlToSocketClose", null));
                    StopThread(); 
                }
                break;

            default:
                break;

            }
            }
        }

        /// <summary>
        /// Handling SocketData event
        /// </summary>
        /// <param name="o"></param>
        /// <param name="ea"></param>
        unsafe public override void SocketDataHandler(object o, Event.Socket.SocketDataEventArgs ea) {
            // Only send requests for this socket's SID are written, and only while the socket is
            // open; other data events and a null argument are ignored.
            if (ea != null && ea.SID == MySID && Event.Socket.SocketDataType.DataSend == ea.DataType
                && SocketStateType.SocketOpened == MyCurrentSocketState) {
                // The write lock keeps one message's chunks together in the single send buffer
                // when several callers send at once.
                lock (MyWriteLock) {
                    int bytesL = ea.ValidLength;
                    int nowL = 0;
                    bool YesOk = true;
                    // Full chunks go out while more than one buffer's worth remains: 1200 bytes
                    // send 512 from offset 0, 512 from 512, then the last 176 from 1024. Exactly
                    // 1024 bytes leave 512 for the tail step.
                    while (bytesL > MyBufferLength && YesOk) {
                            int iMyBufferLength = MyBufferLength;
                            CopyFromManaged(ea.Data, MySendBuffer, nowL, iMyBufferLength);
                            YesOk = WriteSocket(MyBufferLength);
                            nowL += iMyBufferLength;
                            bytesL -= iMyBufferLength;
                    }
                    if (bytesL > 0) {
                        // A failed full chunk closes the socket without sending the remainder.
                        if (!YesOk) { CloseSocket(); return; }
                        CopyFromManaged(ea.Data, MySendBuffer, nowL, bytesL);
                        YesOk = WriteSocket(bytesL);
                    }
                    if (!YesOk) { CloseSocket(); }
                }
            }
        }

        int MyBufferLength;
        /// <summary>
        /// Native buffers allocated in the constructor and freed by CleanUp_private; recv writes
        /// into the first, send reads from the second.
        /// </summary>
        unsafe sbyte* MyRecvBuffer;
        unsafe sbyte* MySendBuffer;
        /// <summary>
        /// Guards MySendBuffer so writes from different callers do not interleave.
        /// </summary>
        object MyWriteLock;

    }
}
