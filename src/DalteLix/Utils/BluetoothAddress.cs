/*
 * Converts a 6-byte Bluetooth address, stored least significant byte first, to and from a ulong,
 * and to a colon-separated hex string printed most significant byte first.
 */
namespace DalteLix.Utils
{
  public class BluetoothAddress
  {
    /// <summary>
    /// Constants from WinSock2.h
    /// </summary>
    public const int BTHADDRBYTELENGTH = 6;

    public static string BytesToHexString(byte[] input)
    {
      if (input == null)
        return string.Empty;

      // Convert the byte array into the array of hexadecimal digits.
      byte[] reverse = new byte[input.Length];
      // The bytes are reversed so the last array byte prints first; for example, 0x01,0x02,0x03
      // becomes "03:02:01".
      for (int i = 0; i < input.Length; i++)
        reverse[i] = input[(input.Length - 1) - i];

      // Each byte takes two hex digits plus a colon, except the last, giving 3n - 1 characters, so
      // the input must hold at least one byte.
      char[] result = new char[((input.Length * 3) - 1)];
      int b;
      for (int i = 0; i < reverse.Length - 1; i++)
      {
        b = reverse[i];
        result[(i * 3)] = MyHexDigits[(b >> 4) & 0xF];
        result[(i * 3) + 1] = MyHexDigits[(b >> 0) & 0xF];
        result[(i * 3) + 2] = ':';
      }

      b = reverse[reverse.Length - 1];
      result[((reverse.Length - 1) * 3)] = MyHexDigits[(b >> 4) & 0xF];
      result[((reverse.Length - 1) * 3) + 1] = MyHexDigits[(b >> 0) & 0xF];

      return new string(result);
    }

    public static byte[] ULongToBytes(ulong addr)
    {
      byte[] result = new byte[BTHADDRBYTELENGTH];
      for (int i = 0; i < result.Length; i++)
        result[i] = (byte)(addr >> (8 * i));

      return result;
    }

    public static bool BytesToULong(byte[] addr, ref ulong output)
    {
      if (addr == null)
        return false;

      if (addr.Length != BTHADDRBYTELENGTH)
        return false;

      // Rebuilds the value from the last byte down, the inverse of ULongToBytes; when false is
      // returned, output is left unchanged.
      ulong toReturn = 0xFFUL & addr[addr.Length - 1];
      for (int i = addr.Length - 2; i >= 0; --i)
      {
        toReturn <<= 8;
        toReturn |= 0xFFUL & addr[i];
      }
      output = toReturn;

      return true;
    }

    private static char[] MyHexDigits = { '0', '1', '2', '3', '4', '5', '6', '7', '8', '9', 'A', 'B', 'C', 'D', 'E', 'F' };
  }
}
