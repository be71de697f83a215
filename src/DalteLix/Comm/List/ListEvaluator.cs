/*
 * Sort hands command 2000, with every input and output array, to a ListSelectExec built on the
 * same UrWmpService, and returns true only when that executor reports success. Any other code, or
 * a failed call, yields false. USERTYPE only holds named integer codes.
 */
using System.Collections.Generic;
using DalteLix.Comm;
using DalteLix.Event.Plugin;

namespace DalteLix.Comm.List
{
	public class ListEvaluator : Evaluator
	{
		private UrWmpService MyUrWmpService;
		private ListSelectExec MyListSelectExec;
		public ListEvaluator(UrWmpService bsrv)
		{
			MyUrWmpService = bsrv;
			MyListSelectExec = new ListSelectExec(MyUrWmpService);
			// Subscribing here routes plugin commands raised through MyPluginCommandEvent to the
			// same executor that serves command 2000.
			MyPluginCommandEvent += new PluginCommandEventDlg(MyListSelectExec.PluginCommandHandler);
		}
		public override bool Sort(long tid, int cmd_in, int[][] ints_in, string[][] strs_in, byte[][][] bytes_in,
			ref int cmd_out, ref int[][] ints_out, ref string[][] strs_out, ref byte[][][] bytes_out, ref bool async_respond)
		{
			switch (cmd_in)
			{
				case 2000:
					// The executor fills the outputs by reference and may set async_respond.
					if (MyListSelectExec != null && MyListSelectExec.Call(ints_in, strs_in, bytes_in, ref cmd_out, ref ints_out, ref strs_out, ref bytes_out, ref async_respond))
						return true;
					break;
			}
			return false;
		}
	}
	public abstract class USERTYPE
	{
		/// <summary>
		/// 拒絕
		/// </summary>
		public const int DENY = 100;
		/// <summary>
		/// 選擇
		/// </summary>
		public const int SELECT = 200;
		/// <summary>
		/// 清單
		/// </summary>
		public const int LIST = 300;
		/// <summary>
		/// 插撥音樂
		/// </summary>
		public const int PLAYERSTATE = 400;
		/// <summary>
		/// 插撥音樂完成通知
		/// </summary>
		public const int PLAYERASYNC = 410;
		/// <summary>
		/// 播放器命令
		/// </summary>
		public const int PLAYERDIRECTIVE = 0x1A4;

		/// <summary>
		/// 滑鼠狀態
		/// </summary>
		public const int MOUSESTATE = 500;
		/// <summary>
		/// 行為
		/// </summary>
		public const int ACTION = 600;
	}
}
