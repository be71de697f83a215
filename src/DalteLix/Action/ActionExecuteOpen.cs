/*
 * Opens a stored location when the action runs: a location the MediaController recognises as a
 * media file is loaded as media, and anything else goes to URLHelper.OpenUrl. The location is set
 * only through SetLocation, and the constructor's string goes to the base. WriteXML writes the
 * action as an element marked with the open class, holding the label and the location.
 */
using System;
using System.Xml;
using DalteLix.Utils;
using DalteLix.Config;
using DalteLix.Media;

using System.IO;
using System.Net.Sockets;


using System.Windows.Forms;

using IOPath = System.IO.Path;

namespace DalteLix.Action
{
    public class ActionExecuteOpen : ActionExecute
    {
        private MediaController MyMediaController;
        private string MyLocation = string.Empty;
        public ActionExecuteOpen(string l, MediaController mc)
            : base(l)
        {
            MyMediaController = mc;
        }
        public override void Execute()
        {
            // A null or empty location makes Execute do nothing, and the location stays empty
            // until SetLocation is called.
            if (null == MyLocation || MyLocation.Length == 0) return;
            // Without a controller, every location is handed to OpenUrl.
            if (MyMediaController != null && MyMediaController.IsMediaFile(MyLocation))
            {
                MyMediaController.LoadMedia(MyLocation);
            }
            else
            {
                URLHelper.OpenUrl(MyLocation);
            }
        }
        public override ActionExecuteType GetActionType()
        {
            return ActionExecuteType.ActionOpen;
        }
        public override string GetDescription()
        {
            return "Open \"" + MyLocation + "\"";
        }
        public virtual void SetLocation(string l)
        {
            MyLocation = l;
        }
        public virtual string GetLocation()
        {
            return MyLocation;
        }
        public override void WriteXML(XmlWriter writer)
        {
            writer.WriteStartElement(ActionFormat.ActionTag);
            writer.WriteAttributeString(ActionFormat.ActionAttributeClass, ActionFormat.ActionClassOpen);
            writer.WriteElementString(ActionFormat.ActionLabelTag, MyLabel);
            writer.WriteStartElement(ActionFormat.ActionOpenLocationTag);
            writer.WriteCData(MyLocation);
            // The first WriteEndElement closes the location element and the second closes the
            // action element.
            writer.WriteEndElement();
            writer.WriteEndElement();
        }
    }
}
