/*
 * Contract for receiving plugin command events through one handler.
 */
using DalteLix.Event.Plugin;

namespace DalteLix.Interface
{
	public interface IPluginCommander
	{
		void PluginCommandHandler(object o, PluginCommandEventArgs ea);
	}
}
