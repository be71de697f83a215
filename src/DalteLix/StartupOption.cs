/*
 * Startup modes: normal or hidden.
 */
using System.Windows.Forms;
using WellaZo;

namespace DalteLix
{
	public enum StartupOption
	{
		StartNormal = 0,
		StartHidden,
	}
}
