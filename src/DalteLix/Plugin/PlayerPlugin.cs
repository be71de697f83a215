using DalteLix.Comm.Player;
using DalteLix.Event.Plugin;
using DalteLix.Event.Port;
using DalteLix.Message;
using DalteLix.Port;

namespace DalteLix.Plugin
{
	/// <summary>
	/// The phone's player commands (packet type 520): the player evaluator answers on the
	/// window's thread, and its replies go back to the phone as type 400.
	/// </summary>
	public class PlayerPlugin : Plugin
	{
		private UrWmpService MyUrWmpService;
		private PlayerEvaluator MyPlayerEvaluator;
		private MessageHandlerDlg MyMessageHandler;

		public PlayerPlugin(UrWmpService bsrv)
		{
			MyUrWmpService = bsrv;
			MyPlayerEvaluator = new PlayerEvaluator(MyUrWmpService);
			MyMessageHandler = new MessageHandlerDlg(MyPlayerEvaluator.Sort);

			MyPluginCommandEvent += new PluginCommandEventDlg(MyPlayerEvaluator.PluginCommandHandler);
		}

		public override void PortDataHandler(object obj, PortDataEventArgs ea)
		{
			if (ea.UserPacketType != PACKET_TYPE.PLUGIN.D_PLAYER)
				return;

			if (MyUrWmpService.InvokeRequired)
			{
				MyUrWmpService.Invoke(new PortDataEventDlg(PortDataHandler), new object[] { obj, ea });
				return;
			}
			if (!MyUrWmpService.IsHandleCreated)
				return;

			bool respond = false;
			byte[] res = null;
			if (MessageCodex.Execute(ea.Data, ref res, MyMessageHandler, ref respond) && respond)
				EvokePortData(this, new PortDataEventArgs(ea.UUID, ea.CID, ea.SID, ea.RID, ea.LID, PACKET_TYPE.PLUGIN.D_MOBILE, res, 0, null));
		}
	}
}
