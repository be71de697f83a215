/*
 * Plugin commander contract that adds Sort, which takes an Int64 id, a command and jagged inputs,
 * fills outputs by ref and can flag an asynchronous reply.
 */
using System;

namespace DalteLix.Interface
{
	interface IEvaluator: IPluginCommander
	{
		bool Sort(Int64 tid, int cmd_in, int [][] ints_in, string [][] strs_in, byte [][][] bytes_in, ref int cmd_out, ref int [][] ints_out, ref string [][] strs_out, ref byte [][][] bytes_out, ref bool async_respond);
	}
}
