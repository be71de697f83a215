/*
 * Shortens an int array by removing a given number of elements from its end.
 */
namespace DalteLix.Utils
{
	public class ArrayHelper
	{
		public ArrayHelper()
		{
		}

		#region ArrayHelper REGION
		/// <summary>
		/// Fails on a negative count, a null input or a count above the length; zero returns ar_in
		/// itself, an equal count gives null, and {5,6,7} with 1 gives {5,6}.
		/// </summary>
		public static bool TruncateArray(ref int[] ar_out, int[] ar_in, int rm_count)
		{
            ar_out = null;
            if (rm_count == 0) { ar_out = ar_in; return true; }
            if (rm_count < 0) { return false; }
			if(ar_in == null)return false;
			if(ar_in.Length < rm_count)return false;
            else if (ar_in.Length == rm_count) { ar_out = null; return true; }
			int[] tmp = null;
			if(ar_in!=null)
			if(ar_in.Length > rm_count)
			{
				tmp = new int[ar_in.Length-rm_count];
				for(int i=0;i<tmp.Length;i++)
				{
					tmp[i] = ar_in[i];
				}
			}
            ar_out = tmp;
            return true;
		}
		#endregion
	}
}
