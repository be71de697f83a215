/*
 * Frames and parses packets made of ten 4-byte header fields, a payload and one 4-byte tail field.
 * SetData fills the header, puts one random value into both header and tail, hashes the first nine
 * fields and writes the whole packet into MyPacket. ConstructPacket accepts incoming bytes in any
 * number of chunks and buffers them. RecursiveParse then steps through PACKET_STATE until the
 * packet is complete, overflowing into a following packet, or invalid. Both paths write the same
 * field arrays, state and streams.
 */
using System;
using System.Text;
using System.IO;
using System.Net;

namespace DalteLix.Port
{
  public class CommonPacket
  {
    /// <summary>
    /// Each field is one 32-bit int, so the 11 header and tail fields take 44 bytes before the
    /// payload is added.
    /// </summary>
    public const int FIELD_SIZE = 4;
    public const int OCTET = 8;

    public CommonPacket()
    {
      MyCurrentState = PACKET_STATE.ST_EMPTY;
      MyHeaderFieldsArray = new int[HEADER_FIELD.HEADER_FIELDS_COUNT];
      MyTailFieldsArray = new int[TAIL_FIELD.TAIL_FIELDS_COUNT];
      for (int i = 0; i < HEADER_FIELD.HEADER_FIELDS_COUNT; i++)
        MyHeaderFieldsArray[i] = 0;
      for (int i = 0; i < TAIL_FIELD.TAIL_FIELDS_COUNT; i++)
        MyTailFieldsArray[i] = 0;
    } // COMMONPACKET

//#region Parse
    public bool ConstructPacket(byte[] Data,                        // CONSPACKET
      int Offset, int Count, ref byte[] Overflow, ref bool Valid)
    {
      // The buffer is created on first use and kept across calls, so the bytes of a partly
      // received packet wait here for the next chunk.
      if (MyIncoming == null)
        MyIncoming = new MemoryStream();
      // New data is appended at the end, and the position is then put back so that parsing resumes
      // at the first unconsumed byte; for example, after a 20-byte chunk only the 4-byte
      // destination is read, and the next call starts at position 4.
      long current = MyIncoming.Position;
      MyIncoming.Position = MyIncoming.Length;

      // Fifo MemoryStream
      MyIncoming.Write(Data, Offset, Count);
      MyIncoming.Position = current;
      int AvailableBytes = 0;
      AvailableBytes = (int)(MyIncoming.Length - MyIncoming.Position);
      // With nothing unread the state machine is not run, and the results below reflect the state
      // left by earlier calls.
      if (AvailableBytes > 0)
        RecursiveParse(MyCurrentState,
          AvailableBytes, new System.IO.BinaryReader(MyIncoming));

      // Overflow carries bytes that arrived after the tail, which belong to the next packet; it is
      // null in every other state.
      Overflow = (PACKET_STATE.ST_OVERFLOW == MyCurrentState
        ? MyOverFlow.ToArray() : null);

      Valid = (PACKET_STATE.ST_COMPLETE == MyCurrentState
        || PACKET_STATE.ST_OVERFLOW == MyCurrentState);

      // True means parsing has stopped, either finished or invalid, and Valid tells which; for
      // example, a 54-byte packet with 10 payload bytes followed by 6 more bytes returns true,
      // Valid true and a 6-byte Overflow.
      return (PACKET_STATE.ST_COMPLETE == MyCurrentState
        || PACKET_STATE.ST_INVALID == MyCurrentState
        || PACKET_STATE.ST_OVERFLOW == MyCurrentState);
    } // CONSPACKET

    /// <summary>
    /// Each call runs the case for the current state and, if that changes the state, calls itself
    /// again with the bytes still unread; it stops as soon as a case leaves the state unchanged,
    /// which happens when more data is needed or a final state has been handled.
    /// </summary>
    private void RecursiveParse(int PreviousState,                  // RECPARSE
      int BytesAvailable, System.IO.BinaryReader DataIn)
    {
      if (PACKET_STATE.ST_INVALID == PreviousState)
        return;

      int BytesLeft = BytesAvailable;
      switch (MyCurrentState)
      {
        // The destination is read on its own first, so even a 4-byte chunk makes progress.
        case PACKET_STATE.ST_EMPTY:
          if (BytesLeft >= FIELD_SIZE)
          {
            MyHeaderFieldsArray[HEADER_FIELD.H_DESTINATION]
              = IPAddress.NetworkToHostOrder(DataIn.ReadInt32());
            BytesLeft -= FIELD_SIZE;
            MyCurrentState = PACKET_STATE.ST_DESTINATION;
          } // if
          break;
        case PACKET_STATE.ST_DESTINATION:
          // Fields 1 to 9, from source up to hash, need 36 bytes at once; with fewer, nothing is
          // consumed and the state waits for more data.
          if (BytesLeft >= FIELD_SIZE * 9)
          {
            for (int i = HEADER_FIELD.H_SOURCE
              ; i < HEADER_FIELD.HEADER_FIELDS_COUNT; i++)
            {
              MyHeaderFieldsArray[i]
                = IPAddress.NetworkToHostOrder(DataIn.ReadInt32());
              BytesLeft -= FIELD_SIZE;
            } // for

            // The stored hash must match one recomputed from fields 0 to 8, and the payload count
            // must not be negative; otherwise the packet is invalid.
            if (MyHeaderFieldsArray[HEADER_FIELD.H_HASH]
              == GenerateHeaderHash()
              && MyHeaderFieldsArray[HEADER_FIELD.H_COUNT] >= 0)
            {
                // The payload buffer grows with the bytes actually received.
                if (MyHeaderFieldsArray[HEADER_FIELD.H_COUNT] > 0)
                  MyPayLoadArray = new byte[0];
                MyCurrentState = PACKET_STATE.ST_HEADER;
            } // if
            else
              MyCurrentState = PACKET_STATE.ST_INVALID;
          } // if
          break;
        case PACKET_STATE.ST_HEADER:
          // A zero count skips the payload and goes straight to reading the tail.
          if (0 == MyHeaderFieldsArray[HEADER_FIELD.H_COUNT])
            MyCurrentState = PACKET_STATE.ST_PAYLOAD;
          else
          {
            if (BytesLeft > 0)
            {
              // If fewer bytes remain than the payload still needs, all of them are appended and
              // the state stays ST_HEADER, so the next call continues at MyPayloadRead; for
              // example, a count of 100 with 30 bytes available stores 30 and waits for 70.
              if (BytesLeft
                < MyHeaderFieldsArray[HEADER_FIELD.H_COUNT] - MyPayloadRead)
              {
                Array.Resize(ref MyPayLoadArray, MyPayloadRead + BytesLeft);
                int ReadCount
                  = DataIn.Read(MyPayLoadArray, MyPayloadRead, BytesLeft);
                if (ReadCount != BytesLeft)
                  MyCurrentState = PACKET_STATE.ST_INVALID;
                else
                {
                  MyPayloadRead += ReadCount;
                  BytesLeft -= ReadCount;
                } // else
              } // if
              else
              {
                // The rest of the payload is read, and the complete array is then copied into a
                // new MyPayLoad that replaces any earlier stream.
                int ToRead
                  = MyHeaderFieldsArray[HEADER_FIELD.H_COUNT] - MyPayloadRead;
                Array.Resize(ref MyPayLoadArray,
                  MyHeaderFieldsArray[HEADER_FIELD.H_COUNT]);
                int ReadCount
                  = DataIn.Read(MyPayLoadArray, MyPayloadRead, ToRead);
                if (ReadCount != ToRead)
                  MyCurrentState = PACKET_STATE.ST_INVALID;
                else
                {
                  if (MyPayLoad != null)
                  {
                    MyPayLoad.Close();
                    MyPayLoad = null;
                  }
                  MyPayLoad = new MemoryStream();
                  MyPayLoad.Write(MyPayLoadArray, 0, MyPayLoadArray.Length);
                  MyPayloadRead += ReadCount;
                  BytesLeft -= ReadCount;
                  MyCurrentState = PACKET_STATE.ST_PAYLOAD;
                } // else
              } // else
            } // if
          } // else
          break;
        case PACKET_STATE.ST_PAYLOAD:
          // The single tail field holds the random value, which must equal header field H_RANDOM
          // for the packet to be accepted.
          if (BytesLeft >= FIELD_SIZE)
          {
            for (int i = TAIL_FIELD.T_RANDOM
              ; i < TAIL_FIELD.TAIL_FIELDS_COUNT; i++)
            {
              MyTailFieldsArray[i]
                = IPAddress.NetworkToHostOrder(DataIn.ReadInt32());
              BytesLeft -= FIELD_SIZE;
            } // for

            if (MyTailFieldsArray[TAIL_FIELD.T_RANDOM]
              == MyHeaderFieldsArray[HEADER_FIELD.H_RANDOM])
              MyCurrentState = PACKET_STATE.ST_TAIL;
            else
              MyCurrentState = PACKET_STATE.ST_INVALID;
          } // if
          break;
        case PACKET_STATE.ST_TAIL:
          // The size is 11 fields of 4 bytes plus the payload; for example, 44 + 10 = 54 bytes for
          // a 10-byte payload.
          MyPacketSize = FIELD_SIZE * 11
            + MyHeaderFieldsArray[HEADER_FIELD.H_COUNT];

          // Any bytes left after the tail come from a following packet and are moved into
          // MyOverFlow in ST_EXTRA.
          if (BytesLeft > 0)
            MyCurrentState = PACKET_STATE.ST_EXTRA;
          else
            MyCurrentState = PACKET_STATE.ST_COMPLETE;
          break;
        // This state and ST_OVERFLOW rebuild MyPacket from the parsed fields; because the state
        // does not change, the recursion ends, and bytes supplied in later calls stay unread in
        // the buffer.
        case PACKET_STATE.ST_COMPLETE:
          GeneratePacket();
          break;
        case PACKET_STATE.ST_EXTRA:
          {
            // All remaining bytes are copied out, which empties the unread part of the buffer; the
            // new MyOverFlow replaces any earlier overflow stream.
            byte[] OverflowArray = new byte[BytesLeft];
            int ReadOverflow
              = DataIn.Read(OverflowArray, 0, BytesLeft);
            if (ReadOverflow == BytesLeft)
            {
              if (MyOverFlow != null)
              {
                MyOverFlow.Close();
                MyOverFlow = null;
              }
              MyOverFlow = new MemoryStream();
              MyOverFlow.Write(OverflowArray, 0, OverflowArray.Length);
              MyCurrentState = PACKET_STATE.ST_OVERFLOW;
            } // if
            else
              MyCurrentState = PACKET_STATE.ST_INVALID;
          } // STATEMENT
          break;
        case PACKET_STATE.ST_OVERFLOW:
          GeneratePacket();
          break;
        case PACKET_STATE.ST_INVALID:
          break;
      } // switch

      // States only move forward, so the recursion is at most a few levels deep.
      if (PreviousState != MyCurrentState)
        RecursiveParse(MyCurrentState, BytesLeft, DataIn);
    } // RECPARSE
//#endregion

//#region Generate
    public MemoryStream SetData(int Destination, int Source, int PacketType, // SETDATA
      int Sequence, int Acknowledge, int Window, int More,
      MemoryStream PayLoad)
    {
      // PayLoad must not be null here because ToArray is called on it; pass a null byte array to
      // the next overload to get an empty payload.
      return SetData(Destination, Source, PacketType, Sequence, Acknowledge,
        Window, More, PayLoad.ToArray());
    } // SETDATA
    public MemoryStream SetData(int Destination, int Source, int PacketType, // SETDATA
      int Sequence, int Acknowledge, int Window, int More,
      byte[] PayLoad)
    {
      // A null payload goes through the full overload, which sets the count to 0 and leaves no
      // payload stream.
      if (PayLoad != null)
        return SetData(Destination, Source, PacketType, Sequence, Acknowledge,
          Window, More, PayLoad, 0, PayLoad.Length);
      return SetData(Destination, Source, PacketType, Sequence, Acknowledge,
          Window, More, PayLoad, 0, 0);
    } // SETDATA
    public MemoryStream SetData(int Destination, int Source, int PacketType,
      int Sequence, int Acknowledge, int Window, int More,
      byte[] PayLoad, int Offset, int ByteCount)
    {
      // Caller values fill every header field except random, count, more and hash, which are set
      // below.
      MyHeaderFieldsArray[HEADER_FIELD.H_DESTINATION] = Destination;// 0
      MyHeaderFieldsArray[HEADER_FIELD.H_SOURCE] = Source;          // 1
      MyHeaderFieldsArray[HEADER_FIELD.H_PACKETTYPE] = PacketType;  // 3
      MyHeaderFieldsArray[HEADER_FIELD.H_SEQUENCE] = Sequence;      // 4
      MyHeaderFieldsArray[HEADER_FIELD.H_ACKNOWLEDGE] = Acknowledge;// 5
      MyHeaderFieldsArray[HEADER_FIELD.H_WINDOW] = Window;          // 6

      if (PayLoad == null)
      {
        MyHeaderFieldsArray[HEADER_FIELD.H_COUNT] = 0;
        MyPayLoad = null;
      } // if
      else
      {
        // The count is ByteCount, the number of bytes copied from Offset, not the length of the
        // array.
        MyHeaderFieldsArray[HEADER_FIELD.H_COUNT] = ByteCount;
        if (MyPayLoad != null)
        {
          MyPayLoad.Close();
          MyPayLoad = null;
        } // if
        MyPayLoad = new MemoryStream();
        MyPayLoad.Write(PayLoad, Offset, ByteCount);
      } // else

      MyHeaderFieldsArray[HEADER_FIELD.H_MORE] = More;
      // The same random number goes into the header and the tail, and the parser compares the two
      // in ST_PAYLOAD.
      Random r = new Random();
      MyHeaderFieldsArray[HEADER_FIELD.H_RANDOM]
        = MyTailFieldsArray[TAIL_FIELD.T_RANDOM] = r.Next();

      // Generate Hash from Fields.
      MyHeaderFieldsArray[HEADER_FIELD.H_HASH] = GenerateHeaderHash();

      // The returned stream belongs to this instance and is closed when the next packet is built;
      // its position is at the end after writing, so read it with ToArray or reset Position first.
      if (MyPacket != null)
      {
        MyPacket.Close();
        MyPacket = null;
      } // if
      GeneratePacket();

      MyCurrentState = PACKET_STATE.ST_COMPLETE;
      return MyPacket;
    } // SETDATA

    private void GeneratePacket()                                   // GENPACKET
    {
      if (MyPacket != null)
      {
        MyPacket.Close();
        MyPacket = null;
      } // if

      MyPacket = new MemoryStream();
      // HostToNetworkOrder before BinaryWriter's little-endian write gives big-endian fields on a
      // little-endian host, which the parser reverses with NetworkToHostOrder.
      BinaryWriter bWriter = new BinaryWriter(MyPacket);

      // Write BT Packet
      for (int i = 0; i < HEADER_FIELD.HEADER_FIELDS_COUNT; i++)
      {
        int Value = IPAddress.HostToNetworkOrder(MyHeaderFieldsArray[i]);
        bWriter.Write(Value);
      } // for
      if (MyPayLoad != null)
        bWriter.Write(MyPayLoad.ToArray());
      for (int i = 0; i < TAIL_FIELD.TAIL_FIELDS_COUNT; i++)
      {
        int Value = IPAddress.HostToNetworkOrder(MyTailFieldsArray[i]);
        bWriter.Write(Value);
      } // for
    } // GENPACKET

    private int GenerateHeaderHash()                                  // GENHASH
    {
      int Hash = 0;
      MemoryStream stHeader = new MemoryStream();
      BinaryWriter bwHeader = new BinaryWriter(stHeader);
      // Fields 0 to 8 are serialized the same way GeneratePacket writes them, so the sender and
      // the receiver hash the same 36 bytes for the same field values.
      for (int i = 0; i < HEADER_FIELD.H_HASH; i++)
      {
        int Value = IPAddress.HostToNetworkOrder(MyHeaderFieldsArray[i]);
        bwHeader.Write(Value);
      } // for
      Hash = HashArray(stHeader.ToArray());
      bwHeader.Close();
      stHeader.Close();

      return Hash;
    } // GENHASH

    private int HashArray(byte[] ByteArray)                        // HASHARRAY
    {
      int Hash = 0;
      // Each byte is treated as signed and folded as hash * 31 + byte, wrapping on overflow in the
      // default unchecked context; for example, bytes 0,0,0,1 give 1, and bytes 1,0x80 give 31 -
      // 128 = -97.
      for (int i = 0; i < ByteArray.Length; i++)
        Hash = 31 * Hash + (sbyte)ByteArray[i];
      return Hash;
    } // HASHARRAY
//#endregion

    private void Clear()                                                   // CLEAR
    {
      // Returns the instance to an empty state ready to parse a new packet, closing and dropping
      // every stream, including buffered and overflow bytes.
      MyCurrentState = PACKET_STATE.ST_EMPTY;
      MyPayloadRead = 0;
      MyPacketSize = 0;
      for (int i = 0; i < HEADER_FIELD.HEADER_FIELDS_COUNT; i++)
        MyHeaderFieldsArray[i] = 0;
      for (int i = 0; i < TAIL_FIELD.TAIL_FIELDS_COUNT; i++)
        MyTailFieldsArray[i] = 0;
      if (MyPacket != null)
      {
        MyPacket.Close();
        MyPacket = null;
      } // if
      if (MyPayLoad != null)
      {
        MyPayLoad.Close();
        MyPayLoad = null;
      }
      if (MyIncoming != null)
      {
        MyIncoming.Close();
        MyIncoming = null;
      } // if
      if (MyOverFlow != null)
      {
        MyOverFlow.Close();
        MyOverFlow = null;
      } // if
    } // CLEAR

    public override string ToString()                                 // TOSTRING
    {
      StringBuilder res = new StringBuilder();
      res.AppendLine("Common Packet::");
      for (int i = 0; i < MyHeaderFieldsArray.Length; i++)
      {
        res.Append(":HEADER:[" + i.ToString() + "]:: ");
        res.AppendLine(MyHeaderFieldsArray[i].ToString());
      } // for
      for (int i = 0; i < MyTailFieldsArray.Length; i++)
      {
        res.Append(":TAIL:[" + i.ToString() + "]:: ");
        res.AppendLine(MyTailFieldsArray[i].ToString());
      } // for
      res.AppendLine(":DATA::BEGIN:");
      if (MyPayLoad != null)
      {
        // The payload is shown decoded as UTF-8, and bytes that are not valid UTF-8 come out as
        // replacement characters.
        Decoder dec = Encoding.UTF8.GetDecoder();
        byte[] b = MyPayLoad.ToArray();
        int charCount = dec.GetCharCount(b, 0, b.Length);
        char[] charArray = new char[charCount];
        int b_used, c_used;
        bool completed;
        dec.Convert(b, 0, b.Length, charArray, 0, charArray.Length, true,
            out b_used, out c_used, out completed);
        res.AppendLine(new string(charArray));
      } // if
      res.AppendLine(":DATA::END:");

      return res.ToString();
    } // TOSTRING

    public bool IsValid()                                               // VALID
    {
      // Uses the same test as Valid in ConstructPacket, so a packet followed by overflow bytes
      // still counts as valid.
      return (MyCurrentState == PACKET_STATE.ST_COMPLETE
       || MyCurrentState == PACKET_STATE.ST_OVERFLOW);
    } // VALID

    public byte[] GetPayLoad()                                         // PAYLOAD
    {
      if (MyPayLoad == null)
        return null;
      // ToArray returns a new copy each time, so changing the result does not alter the packet.
      return MyPayLoad.ToArray();
    } // PAYLOAD

    public byte[] ToByteArray()                                           // DATA
    {
      if (MyPacket != null)
        return MyPacket.ToArray();
      return null;
    } // DATA

    public int GetDestination()                                    // DESTINATION
    {
      // Before any SetData or header parse, these getters return 0 because the arrays start
      // zeroed.
      return GetHeaderValue(HEADER_FIELD.H_DESTINATION);
    } // DESTINATION
    public int GetSource()                                              // SOURCE
    {
      return GetHeaderValue(HEADER_FIELD.H_SOURCE);
    } // SOURCE
    public int GetPacketType()                                      // PACKETTYPE
    {
      return GetHeaderValue(HEADER_FIELD.H_PACKETTYPE);
    } // PACKETTYPE
    public int GetSequence()                                          // SEQUENCE
    {
      return GetHeaderValue(HEADER_FIELD.H_SEQUENCE);
    } // SEQUENCE
    public int GetAcknowledge()                                    // ACKNOWLEDGE
    {
      return GetHeaderValue(HEADER_FIELD.H_ACKNOWLEDGE);
    } // ACKNOWLEDGE
    public int GetWindow()                                              // WINDOW
    {
      return GetHeaderValue(HEADER_FIELD.H_WINDOW);
    } // WINDOW
    public int GetCount()                                                // COUNT
    {
      return GetHeaderValue(HEADER_FIELD.H_COUNT);
    } // COUNT
    public int GetMore()                                                  // MORE
    {
      return GetHeaderValue(HEADER_FIELD.H_MORE);
    } // MORE

    private int GetHeaderValue(int index)                                // HEADER
    {
      return MyHeaderFieldsArray[index];
    } // HEADER

    // Private Fields
    private int[] MyHeaderFieldsArray;
    private int[] MyTailFieldsArray;
    private int MyCurrentState;
    /// <summary>
    /// Counts the payload bytes received so far across ConstructPacket calls; compared with
    /// H_COUNT, it gives how many bytes are still missing.
    /// </summary>
    private int MyPayloadRead;
    private int MyPacketSize;
    private System.IO.MemoryStream MyPacket;
    private System.IO.MemoryStream MyIncoming;
    private System.IO.MemoryStream MyPayLoad;
    private System.IO.MemoryStream MyOverFlow;
    private byte[] MyPayLoadArray;
  } // COMMONPACKET

  public class HEADER_FIELD                                      // HEADER_FIELD
  {
    /// <summary>
    /// Each constant is the index of a field in MyHeaderFieldsArray and also its position on the
    /// wire; H_HASH is last, so the hash covers every field before it.
    /// </summary>
    public const int H_DESTINATION = 0;
    public const int H_SOURCE = 1;
    public const int H_RANDOM = 2;
    public const int H_PACKETTYPE = 3;
    public const int H_SEQUENCE = 4;
    public const int H_ACKNOWLEDGE = 5;
    public const int H_WINDOW = 6;
    public const int H_COUNT = 7;
    public const int H_MORE = 8;
    public const int H_HASH = 9;
    public const int HEADER_FIELDS_COUNT = 10;
  } // HEADER_FIELD
  public class TAIL_FIELD {                                          // TAIL_FIELD
    public const int T_RANDOM = 0;                                   // T_RANDOM
    public const int TAIL_FIELDS_COUNT = 1;
  }

  public class PACKET_STATE {                                       // PACKET_STATE
    /// <summary>
    /// The states are listed in parse order; parsing stops at ST_COMPLETE, ST_OVERFLOW or
    /// ST_INVALID.
    /// </summary>
    public const int ST_EMPTY = 0;
    public const int ST_DESTINATION = 1;
    public const int ST_HEADER = 2;
    public const int ST_PAYLOAD = 3;
    public const int ST_TAIL = 4;
    public const int ST_COMPLETE = 5;
    public const int ST_EXTRA = 6;               // ChainedPacket.
    public const int ST_OVERFLOW = 7;            // ChainedPacket.
    public const int ST_INVALID  = 8;            // Packet Error.
  } // PACKET_STATE
  public abstract class PACKET_TYPE {                               // PACKET_TYPE
    public const int COMM_LIMIT_MIN = 0;           // Comm Packets Range::Bgein
    public const int COMM_LIMIT_MAX = 100;         // Comm Packets Range::End

    public class COMM {                                               // PACKET_TYPE.COMM
      public const int LIMIT_MIN = 0;              // Comm Packets Range::Begin
      public const int LIMIT_MAX = 100;            // Comm Packets Range::End
      public const int P_SYN      = 0;             // Comm Packets::SYN
      public const int P_SYNACK   = 1;             // Comm Packetss::SYNACK
      public const int P_FWDACK   = 2;             // Comm Packetss::FWDACK
      public const int P_FIN      = 3;             // Comm Packetss::FIN
      public const int P_ACK      = 4;             // Comm Packetss::ACK
      public const int P_RST      = 5;             // Comm Packetss::RST
      public const int P_CONTROL  = 6;             // Comm Packets Range::Main
    } // PACKET_TYPE.COMM

    public const int P_DATA       = 200;           // Connection Packet Type
    public const int PLUGIN_LIMIT_MIN = 300;       // Plugin Packets Range::Begin
    public const int PLUGIN_LIMIT_MAX = 700;       // Plugin Packets Range::End

    // 400 <-- Reserved for Mobile Device
    // 500 <-- Reserved for Custom Playlist
    // 510 <-- Reserved for Network Mouse
    // 520 <-- Reserved for Player Status
    // 530 <-- Reserved for Administration level

    public abstract class PLUGIN                                      // PACKET_TYPE.PLUGIN
    {
      public const int LIMIT_MIN = 300;                // Plugin Packets Range::Begin
      public const int LIMIT_MAX = 700;                // Plugin Packets Range::End
      public const int D_MOBILE  = 400;
      public const int D_LIST    = 500;
      public const int D_MOUSE   = 510;
      public const int D_PLAYER  = 520;
      public const int D_ADMIN   = 530;
    }
  } // PACKET_TYPE
} // DalteLix.Port
