/*
 * Player change kinds for play, window and application state, numbered 100, 200 and 400.
 */
using WMPLib;

namespace DalteLix.Media
{
	enum PlayerChange
	{
		PlayState = 100,
		WinState = 200,
		AppState = 400
	}

}
