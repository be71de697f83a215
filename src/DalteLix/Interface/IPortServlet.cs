namespace DalteLix.Interface
{
	/// <summary>
	/// The application's side of a port: it takes the port's data, state changes, errors and
	/// commands, and hands data back to the port.
	/// </summary>
	public interface IPortServlet : IPortData, IPortController, IPortError, IPortCommander
	{
	}
}
