/*
 * Converts nested arrays of bytes, ints and strings to and from a length-prefixed binary form.
 * Each level writes a 4-byte count, passed through IPAddress.HostToNetworkOrder before
 * BinaryWriter writes it, then its elements, each with its own prefix. Null and empty are both
 * written as count 0, and the readers turn count 0 back into null (string.Empty for a single
 * string) with success true. The Set methods write to a BinaryWriter, the GetBytes methods run
 * them over a fresh MemoryStream, and each reader taking a byte array and offset wraps it in a
 * BinaryReader positioned at that offset. Readers check the remaining stream length before
 * reading, and on bad input they report failure through success.
 */
using System;
using System.Net; //网络字节顺序
using System.Text;
using System.IO;

namespace DalteLix.Utils
{
    public class Change
    {
		//invalidation of null
		public static int NA = -1;

		#region set byte 3dimension array
		/// <summary>
		/// Writes the outer count and then each 2D block in order, returning false as soon as an
		/// inner write does; bytes already written stay in the writer.
		/// </summary>
		public static bool SetByteArray3NetBytes(BinaryWriter bw, byte[][][] data)
		{
			if(bw == null)return false;
			if(data == null)
			{//输出null
				// Null is written as count 0, the same as an empty array, so a reader gets null
				// back for both.
				bw.Write(IPAddress.HostToNetworkOrder(0));
				return true;
			}
			else
			{
				bw.Write(IPAddress.HostToNetworkOrder(data.Length));
				for(int i=0;i<data.Length;i++)
				{
					if(!SetByteArray2NetBytes(bw, data[i]))
					{
						return false;
					}
				}
				return true;
			}
		}
		#endregion

		#region set byte 2dimension array
		public static bool SetByteArray2NetBytes(BinaryWriter bw, byte[][] data)
		{
			if(bw == null)return false;
			if(data == null)
			{//输出null
				bw.Write(IPAddress.HostToNetworkOrder(0));
				return true;
			}
			else
			{
				bw.Write(IPAddress.HostToNetworkOrder(data.Length));
				for(int i=0;i<data.Length;i++)
				{
					if(!SetByteArrayNetBytes(bw, data[i]))
					{
						return false;
					}
				}
				return true;
			}
		}
		#endregion

		#region write byte 1dimension array
		public static bool SetByteArrayNetBytes(BinaryWriter bw, byte[] data)
		{
			if(bw == null)return false;
			if(data == null)
			{
				bw.Write(IPAddress.HostToNetworkOrder(0));
				return true;
			}
			else
			{
				bw.Write(IPAddress.HostToNetworkOrder(data.Length));
				// Raw bytes follow the 4-byte count unchanged; on a little-endian machine
				// {0xAA,0xBB} becomes 00 00 00 02 AA BB.
				bw.Write(data);
				return true;
			}
		}

		#endregion


		#region get byte 3dimension array
		/// <summary>
		/// Reverses SetByteArray3NetBytes; the result is meaningful only when success is true.
		/// </summary>
		public static byte[][][] GetByteArray3NetBytes(BinaryReader br, ref bool success)
		{
            success = false;
            if (br == null) { return null; }
            // At least 4 bytes must remain for the count; otherwise nothing is read and null comes
            // back with success false.
            if (br.BaseStream.Length < br.BaseStream.Position + 4) { return null; }
			int na;
			na = IPAddress.NetworkToHostOrder(br.ReadInt32());
			// Count 0 decodes as null with success true, which looks the same as a failure's null,
			// so callers must test success rather than the return value.
			if(na == 0)
			{
				success = true;
				return null;
			}
			else if(na>0)
			{
				// Each of the na inner arrays needs at least its own 4-byte count, so fewer than
				// 4×na remaining bytes cannot be valid; checking first keeps a huge count from
				// allocating a huge array, and the long cast keeps na×4 from overflowing int.
				if (br.BaseStream.Length - br.BaseStream.Position < (long)na * 4) { return null; }
				byte[][][] ret_data = new byte[na][][];
				for(int i=0;i<ret_data.Length;i++)
				{
					bool ok = false;
					ret_data[i] = GetByteArray2NetBytes(br, ref ok);
					// One inner failure discards the whole result and leaves the reader part way
					// through the data.
					if(!ok)
					{
						return null;
					}
				}
				success = true;
				return ret_data;
			}
			else
			{
				// A negative count is treated as malformed.
				return null;
			}
		}
		#endregion

		#region get byte 2dimension array
		public static byte[][] GetByteArray2NetBytes(BinaryReader br, ref bool success)
		{
            success = false;
            if (br == null) { return null; }
            if (br.BaseStream.Length < br.BaseStream.Position + 4) { return null; }
			int na;
			na = IPAddress.NetworkToHostOrder(br.ReadInt32());
			if(na == 0)
			{
				success = true;
				return null;
			}
			else if(na>0)
			{
				if (br.BaseStream.Length - br.BaseStream.Position < (long)na * 4) { return null; }
				byte[][] ret_data = new byte[na][];
				for(int i=0;i<ret_data.Length;i++)
				{
					bool ok = false;
					ret_data[i] = GetByteArrayNetBytes(br, ref ok);
					if(!ok)
					{
						return null;
					}
				}
				success = true;
				return ret_data;
			}
			else
			{
				return null;
			}
		}
		#endregion

		#region get byte 1dimension array
		private static byte[] GetByteArrayNetBytes(BinaryReader br, ref bool success)
		{
            success = false;
            if (br == null) { return null; }
            if (br.BaseStream.Length < br.BaseStream.Position + 4) { return null; }
			int na = IPAddress.NetworkToHostOrder(br.ReadInt32());
			if(na == 0)
			{
				success = true;
                return null;
			}
			else if(na>0)
			{
                // The payload is exactly na bytes, so na must not exceed what remains in the
                // stream.
                if (br.BaseStream.Length < br.BaseStream.Position + na) { return null; }
				byte[] ret_data = br.ReadBytes(na);
				success = true;
				return ret_data;
			}
			else
			{
				return null;
			}
		}
		#endregion

		#region set string array into bytes				

        /// <summary>
        /// Serializes into a new MemoryStream and returns a copy of its contents; the writer is
        /// never null here, so the ignored return of SetStringArray2NetBytes cannot be false.
        /// </summary>
        public static byte[] GetBytesStringArray2(string[][] data)
        {
            MemoryStream ms1 = new MemoryStream();
            BinaryWriter bw1 = new BinaryWriter(ms1);
            SetStringArray2NetBytes(bw1, data);
            byte[] bytes = ms1.ToArray();
            bw1.Close();
            ms1.Close();
            return bytes;
        }

		public static bool SetStringArray2NetBytes(BinaryWriter bw, string[][] data)
		{
			if(bw == null)return false;
			if(data == null)
			{//输出null
				bw.Write(IPAddress.HostToNetworkOrder(0));
				return true;
			}
			else
			{
				bw.Write(IPAddress.HostToNetworkOrder(data.Length));
				for(int i=0;i<data.Length;i++)
				{
					// Each row is written with its own count, so rows may differ in length or be
					// null.
					SetStringArrayNetBytes(bw, data[i]);
				}
				return true;
			}
		}

        public static byte[] GetBytesStringArray(string[] data)
        {
            MemoryStream ms1 = new MemoryStream();
            BinaryWriter bw1 = new BinaryWriter(ms1);
            SetStringArrayNetBytes(bw1, data);
            byte[] bytes = ms1.ToArray();
            bw1.Close();
            ms1.Close();
            return bytes;
        }
		public static bool SetStringArrayNetBytes(BinaryWriter bw, string[] data)
		{
			if(bw == null)return false;
			if(data == null)
			{
				bw.Write(IPAddress.HostToNetworkOrder(0));
				return true;
			}
			else
			{
				bw.Write(IPAddress.HostToNetworkOrder(data.Length));
				for(int i=0;i<data.Length;i++)
				{
					SetStringNetBytes(bw, data[i]);
				}
				return true;
			}
		}

        public static byte[] GetBytesString(string str)
        {
            MemoryStream ms1 = new MemoryStream();
            BinaryWriter bw1 = new BinaryWriter(ms1);
            SetStringNetBytes(bw1, str);
            byte[] bytes = ms1.ToArray();
            bw1.Close();
            ms1.Close();
            return bytes;
        }
		/// <summary>
		/// Writes a count of UTF-16 code units followed by the big-endian bytes; null and "" both
		/// become count 0 with no payload.
		/// </summary>
		public static bool SetStringNetBytes(BinaryWriter bw, string str)
		{
			if(bw == null)return false;
			if(str == null)
			{
				bw.Write(IPAddress.HostToNetworkOrder(0));
				return true;
			}
			else if(str.Length == 0)
			{
				bw.Write(IPAddress.HostToNetworkOrder(0));
				return true;
			}
			else 
			{
				// Big-endian UTF-16 with no byte order mark, and no exception on invalid
				// characters.
				UnicodeEncoding u_encoding = new UnicodeEncoding(true, false, false);
				byte[] bytes = u_encoding.GetBytes(str);
				if(bytes != null)
				{
					if(bytes.Length % 2 == 1)
					{
						bw.Write(IPAddress.HostToNetworkOrder(0));
						return true;
					}
					else
					{
						// The prefix counts code units, not bytes: "AB" encodes to 00 41 00 42, so
						// the count written is 2.
						bw.Write(IPAddress.HostToNetworkOrder(bytes.Length/2));
						bw.Write(bytes);
						return true;
					}
				}
				else 
				{
					bw.Write(IPAddress.HostToNetworkOrder(0));
					return true;
				}
			}
		}
		#endregion

		#region set int array into bytes				
        public static byte[] GetBytesIntArray2(int[][] data)
        {
            MemoryStream ms1 = new MemoryStream();
            BinaryWriter bw1 = new BinaryWriter(ms1);
            SetIntArray2NetBytes(bw1, data);
            byte[] bytes = ms1.ToArray();
            bw1.Close();
            ms1.Close();
            return bytes;
        }

		/// <summary>
		/// Returns true whenever the writer is non-null; a null row inside data is written as count
		/// 0.
		/// </summary>
		public static bool SetIntArray2NetBytes(BinaryWriter bw, int[][] data)
		{
			if(bw == null)return false;
			if(data == null)
			{//输出null
				bw.Write(IPAddress.HostToNetworkOrder(0));
			}
			else
			{
				bw.Write(IPAddress.HostToNetworkOrder(data.Length));
				for(int i=0;i<data.Length;i++)
				{
					SetIntArrayNetBytes(bw, data[i]);
				}
			}
			return true;
		}

        public static byte[] GetBytesIntArray(int[] data)
        {
            MemoryStream ms1 = new MemoryStream();
            BinaryWriter bw1 = new BinaryWriter(ms1);
            SetIntArrayNetBytes(bw1, data);
            byte[] bytes = ms1.ToArray();
            bw1.Close();
            ms1.Close();
            return bytes;
        }
		public static bool SetIntArrayNetBytes(BinaryWriter bw, int[] data)
		{
			if(bw == null)return false;
			if(data == null)
			{
				bw.Write(IPAddress.HostToNetworkOrder(0));
			}
			else
			{
				bw.Write(IPAddress.HostToNetworkOrder(data.Length));
				for(int i=0;i<data.Length;i++)
				{
					// Each element is 4 bytes after the same byte-order conversion as the count;
					// on a little-endian machine 1 becomes 00 00 00 01.
					bw.Write(IPAddress.HostToNetworkOrder(data[i]));
				}
			}
			return true;
		}
		#endregion

        #region get string array from byte[]

        /// <summary>
        /// Requires 4 bytes after offset; bytes past the decoded value are ignored, and the caller
        /// is not told how many were consumed.
        /// </summary>
        public static string[][] GetStringArray2NetBytes(byte [] data, int offset, ref bool success)
        {
            success = false;
            if (data == null) { return null; }
            if (offset < 0) { return null; }
            if (data.Length < offset + 4) { return null; }
            MemoryStream ms1 = new MemoryStream(data);
            BinaryReader br = new BinaryReader(ms1);
            br.BaseStream.Position = offset;
            string[][] a = GetStringArray2NetBytes(br, ref success);
            br.Close();
            ms1.Close();
            return a;
        }

		public static string[][] GetStringArray2NetBytes(BinaryReader br, ref bool success)
		{
            success = false;
            if (br == null) { return null; }
            if (br.BaseStream.Length < br.BaseStream.Position + 4) { return null; }
			int na;
			na = IPAddress.NetworkToHostOrder(br.ReadInt32());
			if(na == 0)
			{
				success = true;
				return null;
			}
			else if(na>0)
			{
				// Each of the na strings needs at least its 4-byte count, so 4×na bytes must
				// remain.
				if (br.BaseStream.Length - br.BaseStream.Position < (long)na * 4) { return null; }
				string[][] ret_data = new string[na][];
				for(int i=0;i<ret_data.Length;i++)
				{
					bool ok = false;
					ret_data[i] = GetStringArrayNetBytes(br, ref ok);
					if(!ok)
					{
						return null;
					}
				}
				success = true;
				return ret_data;
			}
			else
			{
				return null;
			}
		}

        /// <summary>
        /// Same wrapping as the two-dimensional overload, for a single string array.
        /// </summary>
        public static string[] GetStringArrayNetBytes(byte[] data, int offset, ref bool success)
        {
            success = false;
            if (data == null) { return null; }
            if (offset < 0) { return null; }
            if (data.Length < offset + 4) { return null; }
            MemoryStream ms1 = new MemoryStream(data);
            BinaryReader br = new BinaryReader(ms1);
            br.BaseStream.Position = offset;
            string[] a = GetStringArrayNetBytes(br, ref success);
            br.Close();
            ms1.Close();
            return a;
        }

		public static string[] GetStringArrayNetBytes(BinaryReader br, ref bool success)
		{
            success = false;
            if (br == null) { return null; }
            if (br.BaseStream.Length < br.BaseStream.Position + 4) { return null; }
			int na;
			na = IPAddress.NetworkToHostOrder(br.ReadInt32());
			if(na == 0)
			{
				success = true;
				return null;
			}
			else if(na>0)
			{
				if (br.BaseStream.Length - br.BaseStream.Position < (long)na * 4) { return null; }
				string[] ret_data = new string[na];
				for(int i=0;i<ret_data.Length;i++)
				{
					bool ok = false;
					ret_data[i] = GetStringNetBytes(br, ref ok);
					if(!ok)
					{
						return null;
					}
				}
				success = true;
				return ret_data;
			}
			else
			{
				return null;
			}
		}

        /// <summary>
        /// Same wrapping, for a single string.
        /// </summary>
        public static string GetStringNetBytes(byte[] data, int offset, ref bool success)
        {
            success = false;
            if (data == null) { return null; }
            if (offset < 0) { return null; }
            if (data.Length < offset + 4) { return null; }
            MemoryStream ms1 = new MemoryStream(data);
            BinaryReader br = new BinaryReader(ms1);
            br.BaseStream.Position = offset;
            string a = GetStringNetBytes(br, ref success);
            br.Close();
            ms1.Close();
            return a;
        }

		/// <summary>
		/// Unlike the array readers, this returns string.Empty instead of null on every path,
		/// including failures, so success is the only way to tell them apart.
		/// </summary>
		public static string GetStringNetBytes(BinaryReader br, ref bool success)
		{
            success = false;
            if (br == null) { return string.Empty; }
            if (br.BaseStream.Length < br.BaseStream.Position+4) { return string.Empty; }
			int na;
			na = IPAddress.NetworkToHostOrder(br.ReadInt32());
			if(na == 0)
			{
				success = true;
				return string.Empty;
			}
			else if(na>0)
			{
				// The count is in code units, so the byte length is twice it: a count of 2 reads 4
				// bytes.
				int nlen = 2*na;
                // The 2L keeps the doubled count in long arithmetic for the length check.
                if (br.BaseStream.Length - br.BaseStream.Position < 2L * na) { return string.Empty; }
				byte[] bytes = br.ReadBytes(nlen);
				UnicodeEncoding u_encoding = new UnicodeEncoding(true, false, false);
				string msg = string.Empty;
				try
				{
					// If decoding throws, success stays false and an empty string is returned.
					msg = u_encoding.GetString(bytes);
					success = true;
				}
				catch(System.Exception)
				{
				}
				return msg;
			}
			else
			{
				return string.Empty;
			}
		}
		#endregion

		#region get integer from byte[]
		/// <summary>
		/// Builds an int from four bytes, most significant first, without using the host byte
		/// order: {0x00,0x00,0x01,0x02} gives 258. Indexing throws if fewer than four bytes follow
		/// off_set.
		/// </summary>
		public static int GetIntNetBytes(byte[] in_array, int off_set)
		{
			int ret = 0;
			for(int i=0;i<3;i++)
			{
				ret |= 0xFF & in_array[off_set + i];
				ret <<= 8;
			}
			ret |= 0xFF & in_array[off_set + 3];
			return ret;
		}

		/// <summary>
		/// Stores the low byte last, filling index 3 down to 0: 258 becomes 00 00 01 02 at off_set,
		/// the inverse of GetIntNetBytes.
		/// </summary>
		public static bool SetIntNetBytes(byte[] out_array, int off_set, int data)
		{
			if(out_array == null)return false;
			for(int i=3;i>=0;i--)
			{
				out_array[off_set + i] = (byte)data;
				data >>= 8;
			}
			return true;
		}
		#endregion

		#region get integer array from byte[]
		/// <summary>
		/// Same offset wrapping as the string readers, for a two-dimensional int array.
		/// </summary>
		public static int[][] GetIntArray2NetBytes(byte[] data, int offset, ref bool success)
		{
            success = false;
            if (data == null) { return null; }
            if (offset < 0) { return null; }
            if (data.Length < offset + 4) { return null; }
            MemoryStream ms1 = new MemoryStream(data);
            BinaryReader br = new BinaryReader(ms1);
            br.BaseStream.Position = offset;
			int[][] a = GetIntArray2NetBytes(br, ref success);
            br.Close();
            ms1.Close();
            return a;
		}

		public static int[][] GetIntArray2NetBytes(BinaryReader br, ref bool success)
		{
            success = false;
            if (br == null) { return null; }
            if (br.BaseStream.Length < br.BaseStream.Position + 4) { return null; }
			int na;
			na = IPAddress.NetworkToHostOrder(br.ReadInt32());
			if(na == 0)
			{
				success = true;
				return null;
			}
			else if(na>0)
			{
				if (br.BaseStream.Length - br.BaseStream.Position < (long)na * 4) { return null; }
				int[][] ret_data = new int[na][];
				for(int i=0;i<ret_data.Length;i++)
				{
					bool ok = false;
					ret_data[i] = GetIntArrayNetBytes(br, ref ok);
					if(!ok)
					{
						return null;
					}
				}
				success = true;
				return ret_data;
			}
			else
			{
				return null;
			}
		}

        /// <summary>
        /// Same offset wrapping, for a single int array.
        /// </summary>
        public static int[] GetIntArrayNetBytes(byte[] data, int offset, ref bool success)
        {
            success = false;
            if (data == null) { return null; }
            if (offset < 0) { return null; }
            if (data.Length < offset + 4) { return null; }
            MemoryStream ms1 = new MemoryStream(data);
            BinaryReader br = new BinaryReader(ms1);
            br.BaseStream.Position = offset;
            int[] a = GetIntArrayNetBytes(br, ref success);
            br.Close();
            ms1.Close();
            return a;
        }

		public static int[] GetIntArrayNetBytes(BinaryReader br, ref bool success)
		{
            success = false;
            if (br == null) { return null; }
            if (br.BaseStream.Length < br.BaseStream.Position + 4) { return null; }
			int na;
			na = IPAddress.NetworkToHostOrder(br.ReadInt32());
			if(na == 0)
			{
				success = true;
				return null;
			}
			else if(na>0)
			{
                // Every element is exactly 4 bytes, so 4×na bytes must remain before any are read.
                if (br.BaseStream.Length - br.BaseStream.Position < (long)na * 4) { return null; }
				int[] ret_data = new int[na];
				for(int i=0;i<ret_data.Length;i++)
				{
					ret_data[i] = IPAddress.NetworkToHostOrder(br.ReadInt32());
				}
				success = true;
				return ret_data;
			}
			else
			{
				return null;
			}
		}
		#endregion

		#region combine int[2] of int32 to Long
		/// <summary>
		/// Puts upper in the high 32 bits. lower is masked to 32 bits so a negative value does not
		/// sign-extend into them: ToLong(1, -1) gives 0x1FFFFFFFF, that is 8589934591.
		/// </summary>
		public static long ToLong(int upper, int lower)
		{
			long l = 0;
			l = upper;
			l<<=32;
			long l32 = 0xFFFFFFFF;
			l |= (l32 & lower);
			return l;
		}
		#endregion
		#region get network size of array
		/// <summary>
		/// Matches the bytes SetIntArrayNetBytes writes: 4 for null, else 4 plus 4 per element, so
		/// three ints take 16.
		/// </summary>
		public static int GetNetByteSizeIntArray(int[] data)
		{
			if(data == null)return 4;
			else return (4+(4*data.Length));
		}
		#endregion
	}

    
}
