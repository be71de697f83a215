using System;
using System.IO;
using System.Net;

using DalteLix.Utils;

namespace DalteLix.Message
{
	/// <summary>
	/// Decodes a plugin request, hands it to the handler, and encodes the handler's answer. Both
	/// carry, big-endian: the transaction id as two ints (upper, lower), the command, then the
	/// int[][], string[][] and byte[][][] in Change's count-prefixed forms.
	/// </summary>
	public class MessageCodex
	{
		/// <summary>
		/// Returns the handler's result, or false when the request cannot be decoded. notify is set,
		/// and reply holds the answer, when the handler returned true and either set async_respond
		/// or filled an output array.
		/// </summary>
		public static bool Execute(byte[] data, ref byte[] reply, MessageHandlerDlg handler, ref bool notify)
		{
			notify = false;
			if (data == null || handler == null || data.Length < 12)
				return false;

			int upper, lower, cmd_in;
			int[][] ints_in;
			string[][] strs_in;
			byte[][][] bytes_in;
			using (BinaryReader br = new BinaryReader(new MemoryStream(data)))
			{
				upper = IPAddress.NetworkToHostOrder(br.ReadInt32());
				lower = IPAddress.NetworkToHostOrder(br.ReadInt32());
				cmd_in = IPAddress.NetworkToHostOrder(br.ReadInt32());
				bool ints_ok = false, strs_ok = false, bytes_ok = false;
				ints_in = Change.GetIntArray2NetBytes(br, ref ints_ok);
				strs_in = Change.GetStringArray2NetBytes(br, ref strs_ok);
				bytes_in = Change.GetByteArray3NetBytes(br, ref bytes_ok);
				if (!ints_ok || !strs_ok || !bytes_ok)
					return false;
			}

			int cmd_out = 0;
			int[][] ints_out = null;
			string[][] strs_out = null;
			byte[][][] bytes_out = null;
			bool async_respond = false;
			bool result = handler(Change.ToLong(upper, lower), cmd_in, ints_in, strs_in, bytes_in,
				ref cmd_out, ref ints_out, ref strs_out, ref bytes_out, ref async_respond);

			if (result && (async_respond || ints_out != null || strs_out != null || bytes_out != null))
			{
				MemoryStream ms = new MemoryStream();
				BinaryWriter bw = new BinaryWriter(ms);
				bw.Write(IPAddress.HostToNetworkOrder(upper));
				bw.Write(IPAddress.HostToNetworkOrder(lower));
				bw.Write(IPAddress.HostToNetworkOrder(cmd_out));
				Change.SetIntArray2NetBytes(bw, ints_out);
				Change.SetStringArray2NetBytes(bw, strs_out);
				Change.SetByteArray3NetBytes(bw, bytes_out);
				bw.Flush();
				reply = ms.ToArray();
				notify = true;
			}
			return result;
		}
	}
}
