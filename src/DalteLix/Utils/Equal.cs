namespace DalteLix.Utils
{
	public class Equal
	{
		/// <summary>
		/// True when both are null, or both hold the same bytes in the same order.
		/// </summary>
		public static bool ByteArrays(byte[] a, byte[] b)
		{
			if (a == null || b == null)
				return a == b;
			if (a.Length != b.Length)
				return false;
			for (int i = 0; i < a.Length; i++)
			{
				if (a[i] != b[i])
					return false;
			}
			return true;
		}
	}
}
