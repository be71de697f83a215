/*
 * Relays events between the host and its plugins. Port data given to PortDataHandler goes to every
 * added plugin. Port data a plugin raises comes back through MyPortDataHandler and is raised again
 * on PortDataEvent. Commands given to PluginCommandHandler go to every plugin. AddPlugin makes all
 * three links, nothing removes them, and a plugin added twice receives each event twice.
 */
using DalteLix.Interface;
using DalteLix.Message;

using DalteLix.Event.Port;
using DalteLix.Event.Plugin;
using DalteLix.Config;

namespace DalteLix.Plugin
{
	class PluginManager
    {
        protected virtual event PortDataEventDlg MyPortDataEvent;

        public virtual void PortDataHandler(object o, PortDataEventArgs ea)
        {
            EvokeMyPortData(o, ea);
        }

        public virtual void EvokeMyPortData(object o, PortDataEventArgs ea)
        {
            // With no plugins added the event is null and the call does nothing.
            if (MyPortDataEvent != null) MyPortDataEvent(o, ea);
        }

        protected virtual void MyPortDataHandler(object o, PortDataEventArgs ea)
        {
            EvokePortData(o, ea);
        }

        public virtual event PortDataEventDlg PortDataEvent;
        protected virtual event PluginCommandEventDlg MyPluginCommandEvent;

        public virtual void PluginCommandHandler(object o, PluginCommandEventArgs ea)
        {
            EvokePluginCommand(o, ea);
        }

        protected virtual void EvokePortData(object o, PortDataEventArgs ea)
        {
            if (PortDataEvent != null) PortDataEvent(o, ea);
        }

        protected virtual void EvokePluginCommand(object o, PluginCommandEventArgs ea)
        {
            if (MyPluginCommandEvent != null) MyPluginCommandEvent(o, ea);
        }

        public virtual void AddPlugin(IPlugin p)
        {
            MyPortDataEvent += new PortDataEventDlg(p.PortDataHandler);
            // Subscribing the manager to the plugin's event is what carries plugin output back out
            // through PortDataEvent.
            p.PortDataEvent += new PortDataEventDlg(this.MyPortDataHandler);
            MyPluginCommandEvent += new PluginCommandEventDlg(p.PluginCommandHandler);
        }
    }
}
