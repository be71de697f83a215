/*
 * Bridges player requests from a connection to the media controller. The constructor resolves the
 * controller, the on-screen manager and the video controller once from the service, and each stays
 * null when its source is null. PluginCommandHandler copies the configured colors, alphas and
 * timings to the on-screen manager and enables or disables the video controller. Call decodes a
 * player action, runs it, and when the request asks for a reply, encodes the current play state
 * and media info.
 */
using DalteLix.Message;
using DalteLix.Message.Server;
using DalteLix.Comm;
using DalteLix.Media;

namespace DalteLix.Comm.Player
{
    class PlayerActionExec : Executor 
    {
        private UrWmpService MyUrWmpService;
        private MediaController MyMediaController;
        private DalteLix.Display.OnScreenManager MyOnScreenManager;
        private DalteLix.Video.VideoController MyVideoController;

        public PlayerActionExec(UrWmpService bsvr)
        {
            MyUrWmpService = bsvr;

            // With a null service or controller, the later fields stay null, and every method
            // below checks them before use.
            if (MyUrWmpService != null)
            {
                MyMediaController = MyUrWmpService.GetMediaController();
            }
            if (MyMediaController != null)
            {
                MyOnScreenManager = MyMediaController.GetOnScreenManager();
                MyVideoController = MyMediaController.GetVideoController();

            }

        }
        //--------------------------------------------------------------------------
        public override void PluginCommandHandler(object o, DalteLix.Event.Plugin.PluginCommandEventArgs ea)
        {
            // The state is applied before the switch for every command type; the switch cases take
            // no further action.
            DalteLix.Config.ConfigState cs = ea.State;
            if (cs != null)
            {
                if (MyOnScreenManager != null)
                {
                    MyOnScreenManager.ForeGroundColor = cs.ForeColor;
                    MyOnScreenManager.ForeGroundAlpha = cs.ForeAlpha;
                    MyOnScreenManager.BackGroundColor = cs.BackColor;
                    MyOnScreenManager.BackGroundAlpha = cs.BackAlpha;
                    MyOnScreenManager.DisplayTime = cs.DisplayTime;
                    MyOnScreenManager.FadeTime = cs.FadeTime;
                }
                if (MyVideoController != null)
                {
                    MyVideoController.SetEnable(cs.WmpPlugin);
                }
            }
            switch (ea.CommandType)
            {
                case DalteLix.Event.Plugin.PluginCommandType.CommandConnected:
                    break;
                case DalteLix.Event.Plugin.PluginCommandType.CommandUpdate:
                    break;

                case DalteLix.Event.Plugin.PluginCommandType.CommandDisconnected:
                    break;
            }

        }
        public override bool Call(int[][] ints_in, string[][] strs_in, byte[][][] bytes_in, ref int cmd_out, ref int[][] ints_out, ref string[][] strs_out, ref byte[][][] bytes_out, ref bool async_respond)
        {// return false terminate connection
            // cmd_out is set before decoding, so it keeps this value even when no reply is
            // encoded.
            cmd_out = 1000;

            int player_action = 0;
            int sub_command = 0;
            bool respond = false;

            // Decode fills the action, sub-command and reply flag. Its failure ends the
            // connection.
            if (!PlayerAction.Decode(ints_in, strs_in, bytes_in, ref player_action, ref sub_command, ref respond))
            {
                return false; // close connection demand from client
            }

            if (MyMediaController != null)
            {
                // The decoded values are passed on unchanged, and nothing runs when there is no
                // controller.
                MyMediaController.ExecutePlayerAction(player_action, sub_command);
            }
            int[] play_state = null;
            string[] media_info = null;

            // A reply is built only when the request asked for one and a controller exists. The
            // encoder's result becomes the return value, so an encode failure also ends the
            // connection. Otherwise the output arrays are left untouched.
            if (respond && MyMediaController != null)
            {
                MyMediaController.GetCurrentMediaState(ref play_state);
                MyMediaController.GetCurrentMediaInfo(ref media_info);
                async_respond = true; // respond ok
                return DalteLix.Message.Mobile.PlayerState.Encode(ref cmd_out, ref ints_out, ref strs_out, ref bytes_out, DalteLix.Message.Mobile.PLAYERSTATE.MODE.UPDATE, null, play_state, media_info);
            }
            return true; // cn streamexec doesn't respond ok
        }

    }
}
