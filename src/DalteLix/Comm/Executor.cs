using DalteLix.Event.Plugin;

namespace DalteLix.Comm
{
	/// <summary>
	/// Base of the executors that an evaluator calls for one command each. Call answers the
	/// command; PluginCommandHandler takes the connect, update and disconnect notices.
	/// </summary>
	public abstract class Executor : DalteLix.Interface.IExecutor
	{
		public virtual void PluginCommandHandler(object o, PluginCommandEventArgs ea)
		{
		}

		public abstract bool Call(int[][] ints_in, string[][] strs_in, byte[][][] bytes_in, ref int cmd_out, ref int[][] ints_out, ref string[][] strs_out, ref byte[][][] bytes_out, ref bool async_respond);
	}
}
