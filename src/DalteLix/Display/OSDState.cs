/*
 * Lists the on-screen display states, from play state to repeat.
 */
using System.Windows.Forms;
using WellaZo;

namespace DalteLix.Display
{
	public enum OSDState
	{
		PlayState = 0,
		Volume,
		Brightness,
		Contrast,
		Color,
		Rating,
		Mute,
		Shuffle,
		Repeat,
	}
}
