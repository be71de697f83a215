/*
 * Plugin commander contract that adds Call, which turns jagged inputs into a command code and
 * outputs.
 */
namespace DalteLix.Interface
{
	public interface IExecutor: IPluginCommander
	{
		bool Call(int [][] ints_in, string [][] strs_in, byte [][][] bytes_in, ref int cmd_out, ref int [][] ints_out, ref string [][] strs_out, ref byte [][][] bytes_out, ref bool async_respond);
	}
}
