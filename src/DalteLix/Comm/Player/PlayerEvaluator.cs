using DalteLix.Event.Plugin;

namespace DalteLix.Comm.Player
{
	/// <summary>
	/// The phone's player commands: 2100 goes to the player-action executor.
	/// </summary>
	public class PlayerEvaluator : Evaluator
	{
		private UrWmpService MyUrWmpService;
		private PlayerActionExec MyPlayerActionExec;

		public PlayerEvaluator(UrWmpService bsrv)
		{
			MyUrWmpService = bsrv;
			MyPlayerActionExec = new PlayerActionExec(MyUrWmpService);
			// Plugin commands carry the settings the executor applies to the OSD and the video.
			MyPluginCommandEvent += new PluginCommandEventDlg(MyPlayerActionExec.PluginCommandHandler);
		}

		public override bool Sort(long tid, int cmd_in, int[][] ints_in, string[][] strs_in, byte[][][] bytes_in,
			ref int cmd_out, ref int[][] ints_out, ref string[][] strs_out, ref byte[][][] bytes_out, ref bool async_respond)
		{
			switch (cmd_in)
			{
				case 2100:
					if (MyPlayerActionExec != null && MyPlayerActionExec.Call(ints_in, strs_in, bytes_in, ref cmd_out, ref ints_out, ref strs_out, ref bytes_out, ref async_respond))
						return true;
					break;
			}
			return false;
		}
	}
}
