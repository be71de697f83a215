namespace DalteLix.Interface
{
	/// <summary>
	/// A plugin takes the port's data and the plugin commands, and hands its replies back as data.
	/// </summary>
	public interface IPlugin : IPortData, IPluginCommander
	{
	}
}
