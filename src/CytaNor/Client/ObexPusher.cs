/*
 * Pushes a stream to a peer over OBEX on a socket handle that the caller passes to every method.
 * CreateSocket opens the socket. HandShake sends a CONNECT request and then reads the response,
 * which yields the peer's largest packet size. SendPut is then called with first set to true, and
 * with false after that. Each call fills the caller's buffer with one PUT packet and sends it, and
 * the packet is marked final once the rest of the stream fits. The only state shared across calls
 * is the MAXPACKETSIZE constant and the stream's position.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;

namespace CytaNor.Client
{
    public partial class ObexPusher : IDisposable
    {
        // Methods
        public ObexPusher()
        {
  
        }

        [return: MarshalAs(UnmanagedType.U1)]
        protected virtual bool CleanUp()
        {
            // Success only when the call returns 0.
            return (0 == Module1.WSACleanup());
        }

        [return: MarshalAs(UnmanagedType.U1)]
        protected virtual unsafe bool CreateSocket(uint* s)
        {
            // The handle is stored through s even on failure, and uint.MaxValue is taken as the
            // failure value, so callers must check the return before using *s.
            uint handle = Module1.socket(32, 1, 3);
            *s = handle;
            return uint.MaxValue != handle;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        protected virtual unsafe bool HandShake(uint s, int* max_packet_size)
        {
            if (this.SendConnect(s))
            {
                // The response is read only after the send succeeds; a failed send skips the read.
                return this.RecvConnect(s, max_packet_size);
            }
            return false;
        }

        /// <summary>
        /// The OBEX CONNECT request: opcode 0x80, the 7-byte length, version 1.0, no flags, and
        /// the largest packet this side takes.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        protected virtual unsafe bool SendConnect(uint s)
        {
            sbyte* packet = stackalloc sbyte[7];
            // -128 is 0x80 as a signed byte, and 0x10 at index 3 is version 1.0. Bytes 5 and 6
            // carry MAXPACKETSIZE big-endian, 0x2000 as 0x20 then 0x00.
            packet[0] = -128;
            packet[1] = 0;
            packet[2] = 7;
            packet[3] = 0x10;
            packet[4] = 0;
            packet[5] = (sbyte)(MAXPACKETSIZE >> 8);
            packet[6] = (sbyte)(MAXPACKETSIZE & 0xFF);
            return this.SendData(s, packet, 0, 7);
        }

        /// <summary>
        /// The CONNECT response: success (0xA0), its length, version, flags and the peer's largest
        /// packet, which goes to *max_packet_size; any headers after them are read and dropped.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        protected virtual unsafe bool RecvConnect(uint s, int* max_packet_size)
        {
            sbyte* response = stackalloc sbyte[7];
            if (!this.RecvData(s, response, 0, 7))
            {
                return false;
            }
            // The length is big-endian in bytes 1 and 2 and counts the whole response, these 7
            // bytes included, so anything under 7 is rejected.
            int length = this.UShortToInt(response[1], response[2]);
            if ((byte)response[0] != 0xA0 || length < 7)
            {
                return false;
            }
            *max_packet_size = this.UShortToInt(response[5], response[6]);
            // A length of 7 gives an empty array and RecvData returns true at once. A length of 20
            // reads and discards 13 more bytes, so the next read starts at a packet boundary.
            sbyte[] headers = new sbyte[length - 7];
            fixed (sbyte* rest = headers)
            {
                return this.RecvData(s, rest, 0, length - 7);
            }
        }

        /// <summary>
        /// Sent in CONNECT as the largest packet this side accepts.
        /// </summary>
        private const int MAXPACKETSIZE = 0x2000;

        [return: MarshalAs(UnmanagedType.U1)]
        protected virtual unsafe bool SendData(uint s, sbyte* data, int offset, int count)
        {
            if (0 == count)
            {
                return true;
            }
            int total = 0;
            while (total < count)
            {
                // send may take fewer bytes than asked, so the loop advances by what went out. A
                // -1 aborts with no record of how much was already sent.
                int sent = Module1.send(s, data + offset + total, count - total, 0);
                if (-1 == sent)
                {
                    return false;
                }
                total += sent;
            }
            return true;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        protected virtual unsafe bool RecvData(uint s, sbyte* data, int offset, int count)
        {
            if (0 == count)
            {
                return true;
            }
            int received = 0;
            int result;
            sbyte* target = data + offset;
            while (true)
            {
                // A zero or negative result before count is reached returns false, and any partial
                // data stays in the buffer.
                result = Module1.recv(s, target + received, count - received, 0);
                if (result > 0)
                {
                    received += result;
                }
                if (received >= count)
                {
                    break;
                }
                if (result <= 0)
                {
                    return false;
                }
            }
            return result > 0;
        }

        protected virtual int UShortToInt(sbyte upper, sbyte lower)
        {
            // Casting each byte to byte stops sign extension. An upper of -1 and a lower of -128
            // give 0xFF80 = 65408, not a negative number.
            return ((byte)upper << 8 | (byte)lower);
        }

        [return: MarshalAs(UnmanagedType.U1)]
        protected virtual unsafe bool SendPut(uint s, Stream input, sbyte* name, int name_len, sbyte* buf, int buf_len, [MarshalAs(UnmanagedType.U1)] bool first)
        {
            sbyte* p;
            int chunk;
            int packetLength;
            bool isLast;
            if (first)
            {
                // The 16 fixed bytes are: 3 for the opcode and packet length, 3 for the Name
                // header id and length, 2 for the name's closing zero bytes, 5 for the Length
                // header, and 3 for the Body header.
                int headerLength = name_len + 0x10;
                if (buf_len < headerLength)
                {
                    return false;
                }
                int space = buf_len - headerLength;
                chunk = (int)(input.Length - input.Position);
                if (chunk < 0)
                {
                    return false;
                }
                isLast = false;
                // With name_len 10 and buf_len 8192, space is 8166. If 5000 bytes are left, one
                // final 5026-byte packet goes out. If 20000 are left, a full 8192-byte packet goes
                // out with more to follow.
                if (chunk > space)
                {
                    chunk = space;
                }
                else
                {
                    isLast = true;
                }
                // -126 is 0x82, PUT with the final bit; 2 is PUT without it.
                buf[0] = (sbyte)(isLast ? -126 : 2);
                p = buf + 1;
                packetLength = chunk + headerLength;
                *p++ = (sbyte)(packetLength >> 8);
                *p++ = (sbyte)packetLength;
                *p++ = 1;
                *p++ = (sbyte)((name_len + 5) >> 8);
                *p++ = (sbyte)(name_len + 5);
                for (int i = 0; i < name_len; i++)
                {
                    *p++ = name[i];
                }
                *p++ = 0;
                *p++ = 0;
                *p++ = -61;
                // Writes the total stream length as 4 big-endian bytes after the Length header id
                // 0xC3, written as -61.
                for (int shift = 0x18; shift >= 0; shift -= 8)
                {
                    *p++ = (sbyte)(input.Length >> shift);
                }
                *p++ = (sbyte)(isLast ? 0x49 : 0x48);
                *p++ = (sbyte)((chunk + 3) >> 8);
                *p++ = (sbyte)(chunk + 3);
                for (int i = 0; i < chunk; i++)
                {
                    *p++ = (sbyte)input.ReadByte();
                }
                return this.SendData(s, buf, 0, packetLength);
            }
            // Later packets hold only the opcode, the packet length and a Body header, 6 bytes in
            // all. With buf_len 8192, each packet carries up to 8186 body bytes.
            if (buf_len < 6)
            {
                return false;
            }
            int bodySpace = buf_len - 6;
            chunk = (int)(input.Length - input.Position);
            if (chunk < 0)
            {
                return false;
            }
            isLast = false;
            if (chunk > bodySpace)
            {
                chunk = bodySpace;
            }
            else
            {
                isLast = true;
            }
            buf[0] = (sbyte)(isLast ? -126 : 2);
            p = buf + 1;
            packetLength = chunk + 6;
            *p++ = (sbyte)(packetLength >> 8);
            *p++ = (sbyte)packetLength;
            *p++ = (sbyte)(isLast ? 0x49 : 0x48);
            *p++ = (sbyte)((chunk + 3) >> 8);
            *p++ = (sbyte)(chunk + 3);
            for (int i = 0; i < chunk; i++)
            {
                *p++ = (sbyte)input.ReadByte();
            }
            return this.SendData(s, buf, 0, packetLength);
        }

        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
        }
        /// <summary>
        /// Only calls the empty virtual overload, which subclasses can override.
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }
    }

}
