using DalteLix.Comm.Mouse;
using DalteLix.Event.Plugin;
using DalteLix.Event.Port;
using DalteLix.Message;
using DalteLix.Port;

namespace DalteLix.Plugin
{
	/// <summary>
	/// The phone's mouse screen (packet type 510): the mouse evaluator answers on the window's
	/// thread, and its replies go back to the phone as type 400.
	/// </summary>
	public class MousePlugin : Plugin
	{
		private UrWmpService MyUrWmpService;
		private MouseEvaluator MyMouseEvaluator;
		private MessageHandlerDlg MyMessageHandler;

		public MousePlugin(UrWmpService bsrv)
		{
			MyUrWmpService = bsrv;
			MyMouseEvaluator = new MouseEvaluator(MyUrWmpService);
			MyMessageHandler = new MessageHandlerDlg(MyMouseEvaluator.Sort);

			MyPluginCommandEvent += new PluginCommandEventDlg(MyMouseEvaluator.PluginCommandHandler);
		}

		public override void PortDataHandler(object obj, PortDataEventArgs ea)
		{
			if (ea.UserPacketType != PACKET_TYPE.PLUGIN.D_MOUSE)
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
