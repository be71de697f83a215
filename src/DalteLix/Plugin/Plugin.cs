using DalteLix.Event.Port;
using DalteLix.Event.Plugin;

namespace DalteLix.Plugin
{
	/// <summary>
	/// Base of the plugins: a plugin overrides PortDataHandler for its packet type and answers
	/// through EvokePortData. Plugin commands go to the handlers added through
	/// MyPluginCommandEvent.
	/// </summary>
	public class Plugin : DalteLix.Interface.IPlugin
	{
		private PluginCommandEventDlg MyPluginCommandHandlers;

		public virtual event PortDataEventDlg PortDataEvent;

		protected virtual void EvokePortData(object o, PortDataEventArgs ea)
		{
			PortDataEventDlg eh = PortDataEvent;
			if (eh != null)
				eh(o, ea);
		}

		public virtual void PortDataHandler(object o, PortDataEventArgs ea)
		{
		}

		public virtual void PluginCommandHandler(object o, PluginCommandEventArgs ea)
		{
			EvokePluginCommand(o, ea);
		}

		protected virtual event PluginCommandEventDlg MyPluginCommandEvent
		{
			add { MyPluginCommandHandlers += value; }
			remove { MyPluginCommandHandlers -= value; }
		}

		protected virtual void EvokePluginCommand(object o, PluginCommandEventArgs ea)
		{
			if (MyPluginCommandHandlers != null)
				MyPluginCommandHandlers(o, ea);
		}
	}
}
