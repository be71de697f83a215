/*
 * Event argument types for plugin traffic: the base keeps its event type privately, and the
 * command subclass always passes PluginCommand while carrying a command type and a ConfigState.
 */
using DalteLix.Config;

namespace DalteLix.Event.Plugin
{
	public class PluginEventArgs
	{
		private PluginEventType EventType;
		public PluginEventArgs(PluginEventType et)
		{
			this.EventType = et;
		}
	}

	public class PluginCommandEventArgs : PluginEventArgs
	{
		public PluginCommandType CommandType;

		public ConfigState State;
		private object Tag;

        public PluginCommandEventArgs(
			ConfigState cs,
			PluginCommandType ct)
			: base(PluginEventType.PluginCommand)
        {
			this.CommandType = ct;

			this.State = cs;
        }
	}
}
