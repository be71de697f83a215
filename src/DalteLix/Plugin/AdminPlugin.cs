using System;

using BlueLink.Interface;
using BlueLink.Event.Socket;

using DalteLix.Comm.Admin;
using DalteLix.Event.Port;
using DalteLix.Message;
using DalteLix.Port;
using DalteLix.Event.Plugin;

namespace DalteLix.Plugin
{
	public class AdminPlugin : Plugin
	{
		UrWmpService	MyUrWmpService;
		AdminEvaluator	MyAdminEvaluator;
		MessageHandlerDlg	MyMessageHandler;

		public AdminPlugin( UrWmpService bsvr )
		{
			MyUrWmpService = bsvr;

			MyAdminEvaluator = new AdminEvaluator( MyUrWmpService );
			MyMessageHandler = new MessageHandlerDlg( MyAdminEvaluator.Sort );

			MyPluginCommandEvent += new PluginCommandEventDlg( MyAdminEvaluator.PluginCommandHandler );
		}
		public override void	PortDataHandler( object obj, PortDataEventArgs ea )
		{
			// Only packet type 530 is handled, and it is filtered before the Invoke so ignored
			// packets are never marshalled.
			if( ea.UserPacketType != PACKET_TYPE.PLUGIN.D_ADMIN )
				return;

			// Re-enters this handler on the service's owning thread, so the evaluator always runs
			// there.
			if( MyUrWmpService.InvokeRequired)
			{
				PortDataEventDlg dlg = new PortDataEventDlg(PortDataHandler );
				object[] objects = new object[]{ obj, ea };
				MyUrWmpService.Invoke( dlg, objects );
				return;
			}

            // Drops messages while the service has no window handle.
            if (!MyUrWmpService.IsHandleCreated)
                return;

			switch( ea.UserPacketType )
			{
				case PACKET_TYPE.PLUGIN.D_ADMIN:
					bool respond = false;
					byte[] res = null;
					if( MessageCodex.Execute( ea.Data, ref res, MyMessageHandler, ref respond ) )
					{
						// A reply goes back to the same addresses with packet type 400, and only
						// when the evaluator asked for one.
						if( respond )
							EvokePortData( this, new PortDataEventArgs( ea.UUID, ea.CID, ea.SID, ea.RID, ea.LID, PACKET_TYPE.PLUGIN.D_MOBILE, res, 0, null ) );
					}
					break;
			}
		}
	}
}
