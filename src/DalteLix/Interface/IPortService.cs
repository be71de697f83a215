namespace DalteLix.Interface
{
	/// <summary>
	/// The transport side of a port: it takes packets from the socket and hands packets to it.
	/// </summary>
	public interface IPortService : IPortPacket
	{
	}
}
