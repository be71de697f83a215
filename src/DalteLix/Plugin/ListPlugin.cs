/*
 * Receives port data, passes list packets to a ListEvaluator and answers the mobile side. Only
 * D_LIST packets are handled. Each one is moved onto the UrWmpService thread and decoded by
 * MessageCodex, with the evaluator's Sort as the message handler. When the handler asks for it, a
 * D_MOBILE packet carrying the returned notification is raised on the same addresses.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using System.Media;

using DalteLix.Port;
using DalteLix.Message;
using DalteLix.Event.Port;
using DalteLix.Event.Plugin;
using DalteLix.Comm.List;

namespace DalteLix.Plugin
{
  public class ListPlugin : Plugin                                   // LISTPLUGIN
  {
    public ListPlugin(UrWmpService bsrv)                            // CONSTRUCTOR
    {
      MyUrWmpService = bsrv;
      MyListEvaluator = new ListEvaluator(MyUrWmpService);
      // Sort is bound once here and reused for every packet.
      MyMessageHandler = new MessageHandlerDlg(MyListEvaluator.Sort);

      MyPluginCommandEvent
        += MyListEvaluator.PluginCommandHandler;
    } // CONSTRUCTOR

//#region Handlers
    public override void PortDataHandler(object obj, PortDataEventArgs ea) // PORTDATAH
    {
      if (PACKET_TYPE.PLUGIN.D_LIST != ea.UserPacketType)
        return;

      // Invoke calls this same method again on the service's thread and waits for it; there
      // InvokeRequired is false, so the packet is handled only once.
      if (MyUrWmpService.InvokeRequired)
      {
        PortDataEventDlg oDel = new PortDataEventDlg(PortDataHandler);
        object[] oArgs = new object[] { obj, ea };
        MyUrWmpService.Invoke(oDel, oArgs);
      } // if
      else
      {
        // Without a window handle the packet is dropped silently.
        if (MyUrWmpService.IsHandleCreated)
        {
          switch(ea.UserPacketType)
          {
            case PACKET_TYPE.PLUGIN.D_LIST:
              // A Music List arrived. (from Mobile)
              bool notify = false;
              byte[] notification = null;
              MessageCodex.Execute(ea.Data, ref notification, MyMessageHandler, ref notify);
              // The reply keeps the incoming UUID and ids but changes the type to D_MOBILE.
              if (notify)
                EvokePortData(this,
                  new PortDataEventArgs(ea.UUID, ea.CID, ea.SID, ea.RID, ea.LID,
                    PACKET_TYPE.PLUGIN.D_MOBILE, notification, 0, null));
              break;
            default:
              break;
          } // switch
        } // if
      } // else
    } // PORTDATAH
//#endregion Handlers

//#region Fields
    private UrWmpService MyUrWmpService;
    private ListEvaluator MyListEvaluator;
    private MessageHandlerDlg MyMessageHandler;
//#endregion Fields
  } // LISTPLUGIN
} // DalteLix.Plugin
