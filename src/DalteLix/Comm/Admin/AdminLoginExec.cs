using DalteLix.Config;
using DalteLix.Event.Plugin;
using DalteLix.Message.Mobile;
using DalteLix.Message.Server;

namespace DalteLix.Comm.Admin
{
	/// <summary>
	/// Answers the phone's login: refused while connections are disabled, for a version older
	/// than the program's, or for a wrong password; accepted with the wait period.
	/// </summary>
	internal class AdminLoginExec : Executor
	{
		private UrWmpService MyUrWmpService;
		private ConfigState MyConfigState = null;
		private object MyStateLock = new object();

		public AdminLoginExec(UrWmpService bsrv)
		{
			MyUrWmpService = bsrv;
		}

		/// <summary>
		/// Each plugin command carries the settings in force; a clone of them is kept.
		/// </summary>
		public override void PluginCommandHandler(object o, PluginCommandEventArgs ea)
		{
			if (ea.State == null)
				return;
			lock (MyStateLock)
			{
				MyConfigState = ea.State.Clone();
			}
		}

		public override bool Call(int[][] ints_in, string[][] strs_in, byte[][][] bytes_in, ref int cmd_out, ref int[][] ints_out, ref string[][] strs_out, ref byte[][][] bytes_out, ref bool async_respond)
		{
			string password = null;
			int version = 0;
			if (!AdminLogin.Decode(ints_in, strs_in, bytes_in, ref password, ref version))
				return false;

			ConfigState cs;
			lock (MyStateLock)
			{
				cs = MyConfigState;
			}
			if (cs == null)
				cs = MyUrWmpService.GetConfigState();

			if (cs.ConnectionsDisable)
				AdminBreak.Encode(ref cmd_out, ref ints_out, ref strs_out, ref bytes_out, ADMINBREAK.CAUSE.DISABLED);
			else if (version < cs.Version)
				AdminBreak.Encode(ref cmd_out, ref ints_out, ref strs_out, ref bytes_out, ADMINBREAK.CAUSE.VERSION);
			else if (password != cs.Password)
				AdminBreak.Encode(ref cmd_out, ref ints_out, ref strs_out, ref bytes_out, ADMINBREAK.CAUSE.PASSWORD);
			else
				AdminState.Encode(ref cmd_out, ref ints_out, ref strs_out, ref bytes_out, cs.WaitPeriod);
			async_respond = true;
			return true;
		}
	}
}
