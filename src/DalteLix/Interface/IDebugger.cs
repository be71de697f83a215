/*
 * Contract for printing one line of debug text together with an attached object.
 */
namespace DalteLix.Interface
{
	interface IDebugger
	{
		void PrintLine(string s, object obj);
	}
}
