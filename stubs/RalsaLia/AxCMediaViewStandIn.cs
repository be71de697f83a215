// Stand-in for the native media view control (AxRalsaLia.AxCMediaView over RalsaLia's ActiveX
// component), which cannot run under Mono: AxHost creates no window there. It overrides the
// members MediaController calls, over the Windows Media Player stand-in (stubs/WMPLib), and raises
// PlayerChange (100, the new play state) when the player's play state changes. UrWmpService
// creates it in place of the control on builds that are not for Windows (constant STANDIN).
using AxRalsaLia;
using WMPLib;

namespace RalsaLia
{
    public class AxCMediaViewStandIn : AxCMediaView
    {
        private WindowsMediaPlayerClass MyPlayer;

        public override int CreatePlayer()
        {
            if (MyPlayer == null)
            {
                MyPlayer = new WindowsMediaPlayerClass();
                MyPlayer.PlayStateChange += delegate (int state) { EvokePlayerChange(100, state, 0); };
            }
            return 0;
        }

        public override void DestroyPlayer()
        {
            if (MyPlayer != null)
            {
                MyPlayer.close();
                MyPlayer = null;
            }
        }

        public override void GetIWMPPlayer4(ref object iwmp4)
        {
            iwmp4 = MyPlayer;
        }

        public override bool PlayerExist
        {
            get { return MyPlayer != null; }
        }

        /// <summary>
        /// 1 while the player shows full screen, 0 in its window.
        /// </summary>
        public override int WindowMode
        {
            get { return (MyPlayer != null && MyPlayer.fullScreen) ? 1 : 0; }
            set { if (MyPlayer != null) MyPlayer.fullScreen = (value != 0); }
        }

        public override void EvokePlayerChange(int iD, int val, int tag)
        {
            RaiseOnPlayerChange(this, new _IMediaViewEvents_PlayerChangeEvent(iD, val, tag));
        }
    }
}
