using System;
using System.Text;
using System.Windows.Forms;

using DalteLix.Input;
using DalteLix.Message.Server;

namespace DalteLix.Comm.Mouse
{
	/// <summary>
	/// Types the phone's text into the window that has the focus, as an Input action does. Sends
	/// no answer.
	/// </summary>
	internal class MouseTypeExec : Executor
	{
		public override bool Call(int[][] ints_in, string[][] strs_in, byte[][][] bytes_in, ref int cmd_out, ref int[][] ints_out, ref string[][] strs_out, ref byte[][][] bytes_out, ref bool async_respond)
		{
			async_respond = false;
			string value = null;
			if (!MouseType.Decode(ints_in, strs_in, bytes_in, ref value) || value == null)
				return false;

			StringBuilder tokens = new StringBuilder();
			foreach (char c in value)
			{
				tokens.Append(KeyMap.ConvertCharToToken(c));
			}
			try
			{
				SendKeys.SendWait(tokens.ToString());
			}
			catch (Exception)
			{
			}
			return true;
		}
	}
}
