/*
 * GraphicsHelper is an empty class with only a parameterless constructor.
 */
namespace DalteLix.Utils
{
	// 助攻函數
	public class GraphicsHelper
	{
		public GraphicsHelper()
		{
		}
	}
}
