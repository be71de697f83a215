/*
 * Drives an on-screen overlay that shows player state. A 100 ms WinForms timer, enabled only while
 * the mode is non-zero, calls DoRenderOSD. That method reads the current summary from the
 * MediaController and draws the state last set through SetOSDState, and the tick then shows the
 * window top-most or hides it. SetOSDState and MediaControl_PlayerChange record what to show and
 * restart the display clock in LastUpdate. Mode 1 shows the state for TimeToDisplay, fades it over
 * TimeToFade and then hides it; mode 2 stays up and falls back to the play state after
 * TimeToDisplay.
 */
using System;

using System.Windows.Forms;
using System.Threading;
using System.Drawing;

using DalteLix.Event.Plugin;
using DalteLix.Event.Port;

using DalteLix.Media;
using DalteLix.Utils;

using WellaZo.Device;
using WMPLib;

namespace DalteLix.Display
{
    public class OnScreenManager
    {
        public Color ForeGroundColor = Color.White;
        public byte ForeGroundAlpha = 200;
        public Color BackGroundColor = Color.Gray;
        public byte BackGroundAlpha = 220;
        public byte BackGroundAlphaThreshold;
        /// <summary>
        /// Full-opacity reference for the fade: DoRenderOSD scales it down while fading and
        /// restores it at the start of each call.
        /// </summary>
        private byte FormConstantAlpha = OPAQUE;

        private System.Windows.Forms.Timer ScreenUpdateTimer = new System.Windows.Forms.Timer();
        private DateTime LastUpdate = DateTime.MinValue;
        /// <summary>
        /// Both times are milliseconds; DisplayTime and FadeTime expose them in whole seconds.
        /// </summary>
        public double TimeToDisplay = 5000;
        public double TimeToFade = 2000;

        private const byte OPAQUE = 255;
        private const byte TRANSPARENT = 0;

        private int OSDMode;

        private OnScreenDisplay MyOnScreenDisplay;

        private MediaController MyMediaController;
        private OSDState CurrentOSDState;

        private UrWmpService MyUrWmpService;
        private int DisplayRenderCount;
        /// <summary>
        /// Ticks per redraw: with the 100 ms interval, 6 means the overlay is redrawn every 600 ms
        /// outside a fade.
        /// </summary>
        public int DisplayRender = 6;

        public OnScreenManager(UrWmpService bsvr, MediaController mc)
        {
            MyMediaController = mc;
            MyUrWmpService = bsvr;

            int width, height;
            Rectangle bounds = Screen.PrimaryScreen.Bounds;
            // The overlay is 27/32 of the primary screen's width and 9/32 of its height; on
            // 1920x1080 that is 1620 by 303 pixels after integer division.
            width = (bounds.Width * 27) / 32;
            height = (Screen.PrimaryScreen.Bounds.Height * 9) / 32;

            MyOnScreenDisplay = new OnScreenDisplay(width, height);

            MyOnScreenDisplay.FormConstantAlpha = TRANSPARENT;
            MyOnScreenDisplay.DrawTextDisplay("", "");
            MyOnScreenDisplay.DrawTextDisplay("", "");

            MyOnScreenDisplay.Show();
            MyOnScreenDisplay.Hide();

            MyOnScreenDisplay.ForeGroundColor = ForeGroundColor;
            MyOnScreenDisplay.BackGroundColor = BackGroundColor;
            MyOnScreenDisplay.BackGroundAlpha = BackGroundAlpha;
            MyOnScreenDisplay.ForeGroundAlpha = ForeGroundAlpha;
            MyOnScreenDisplay.FormConstantAlpha = FormConstantAlpha;

            ScreenUpdateTimer.Tick += new EventHandler(ScreenUpdateTimer_Tick);
            // The timer is configured here but not enabled; SetOSDMode starts it.
            ScreenUpdateTimer.Interval = 100;
        }

        ~OnScreenManager()
        {
            ScreenUpdateTimer.Enabled = false;
        }

        public OnScreenDisplay GetOnScreenDisplay()
        {
            return MyOnScreenDisplay;
        }

        public int DisplayTime
        {
            // Convert.ToInt32 rounds to the nearest whole second, ties to even: 2500 ms gives 2
            // and 3500 ms gives 4.
            get { return Convert.ToInt32(TimeToDisplay / 1000); }
            set { TimeToDisplay = value * 1000; }
        }

        public int FadeTime
        {
            get { return Convert.ToInt32(TimeToFade / 1000); }
            set { TimeToFade = value * 1000; }
        }

        public int DisplayInterval
        {
            // Milliseconds between ticks; a redraw happens every DisplayRender ticks, so this also
            // scales the redraw period.
            set { ScreenUpdateTimer.Interval = value; }
        }

        public bool ScrollEnable
        {
            get { return MyOnScreenDisplay.ScrollEnable; }
            set { MyOnScreenDisplay.ScrollEnable = value; }
        }
        private void ScreenUpdateTimer_Tick(object sender, EventArgs e)
        {
            // With DisplayRender 6 the count runs 1, 2, 3, 4, 5, 0, so dodraw is true on one tick
            // in six.
            DisplayRenderCount = (DisplayRenderCount + 1) % DisplayRender;

            bool dodraw = (DisplayRenderCount == 0);

            bool visible = DoRenderOSD(
                CurrentOSDState,
                OSDMode,
                LastUpdate,
                TimeToDisplay,
                TimeToFade,
                dodraw);

            if (visible)
            {
				// Shown on each visible tick and raised to top-most again, so other windows do not
				// stay above it.
				ScreenController.ShowWindow(MyOnScreenDisplay.Handle, false);
				ScreenController.SetWindowPosToTopMost(MyOnScreenDisplay.Handle, false);
            }
            else
            {
                // Restarts the redraw cycle while the overlay is hidden, so the first tick that
                // shows it again redraws before the window appears.
                DisplayRenderCount = DisplayRender - 1;

                if (MyOnScreenDisplay.Visible) MyOnScreenDisplay.Hide();
            }
        }

        public void Stop()
        {
            MyOnScreenDisplay.Visible = false;
            ScreenUpdateTimer.Enabled = false;
        }

        public void SetOSDState(OSDState state)
        {
            CurrentOSDState = state;
            // Restarts the display window: DoRenderOSD measures elapsed time from LastUpdate, so
            // each call shows the new state for the full TimeToDisplay again.
            LastUpdate = DateTime.Now;
        }

        public bool DoRenderOSD(
            OSDState state,
            int osd_mode,
            DateTime last_update,
            double time_display,
            double time_fades,
            bool do_draw)
        {
            OSDState set_state = state;

            // Mode 0, or OSD disabled in the service, hides the overlay before anything is read or
            // drawn.
            if (osd_mode == 0 || !MyUrWmpService.OsdEnable()) return false;

            TimeSpan ts = DateTime.Now - last_update;
            double tm = ts.TotalMilliseconds;

            // A transient overlay that is older than display plus fade (for example 5000 + 2000 =
            // 7000 ms) is hidden without querying the player.
            if (osd_mode == 1 && tm > (time_display + time_fades))
                return false;

            // Colours and alpha are copied on each call, so changes to the public fields apply on
            // the next render and the alpha lowered by the fade is reset to FormConstantAlpha.
            MyOnScreenDisplay.ForeGroundColor = ForeGroundColor;
            MyOnScreenDisplay.BackGroundColor = BackGroundColor;
            MyOnScreenDisplay.BackGroundAlpha = BackGroundAlpha;
            MyOnScreenDisplay.ForeGroundAlpha = ForeGroundAlpha;
            MyOnScreenDisplay.FormConstantAlpha = FormConstantAlpha;

            int playstate = 1;
            string filename = string.Empty;
            int position = 0;
            int duration = 0;
            int status = 0;
            int rating = 0;
            int mute = 0;
            int shuffle = 0;
            int repeat = 0;
            int volume = 0;
            int brightness = 0;
            int contrast = 0;
            int color = 0;
            bool url = false;
            bool filename_valid = false;

            MyMediaController.GetCurrentSummaryState(
                ref playstate,
                ref status,
                ref mute,
                ref shuffle,
                ref repeat,
                ref volume,
                ref brightness,
                ref contrast,
                ref color,
                ref filename_valid,
                ref filename,
                ref position,
                ref duration,
                ref rating,
                ref url);

            if (osd_mode == 2) // Persistent
            {
                // Persistent mode falls back to the play display once the last state change is
                // older than TimeToDisplay.
                if (tm > time_display) set_state = OSDState.PlayState;
            }
            else if (osd_mode == 1) // Transient
            {
                if (tm > (time_display + time_fades)) return false;
                else if (tm > time_display)
                {
                    // Alpha falls linearly from FormConstantAlpha to 0 across the fade: with 5000
                    // ms display, 2000 ms fade and tm = 6000, (2000 - 1000) * 255 / 2000 = 127.5,
                    // which is stored as 127.
                    byte ca = (byte)((time_fades - (tm - time_display)) * FormConstantAlpha / time_fades);
                    if (ca > FormConstantAlpha) ca = FormConstantAlpha;
                    MyOnScreenDisplay.FormConstantAlpha = ca;
                    // Redraws on every tick during a fade, so the lowered alpha is applied at the
                    // timer rate rather than on every sixth tick.
                    do_draw = true;
                }
            }

            // Skipped draws still report visible, so the window stays shown with its last content.
            if (!do_draw) return true;

            switch (set_state)
            {
                case OSDState.PlayState:
                    if (filename_valid)
                    {
                        MyOnScreenDisplay.DrawControl(playstate, filename, position, duration);
                    }
                    else
                    {
                        MyOnScreenDisplay.DrawTextDisplay("NO MEDIA", "LOADED");
                    }
                    break;
                case OSDState.Volume:
                    // Volume and the picture settings are drawn against a fixed maximum of 100.
                    MyOnScreenDisplay.DrawRange("VOLUME", volume, 100);
                    break;
                case OSDState.Brightness:
                    MyOnScreenDisplay.DrawRange("BRIGHTNESS", brightness, 100);
                    break;
                case OSDState.Contrast:
                    MyOnScreenDisplay.DrawRange("CONTRAST", contrast, 100);
                    break;
                case OSDState.Color:
                    MyOnScreenDisplay.DrawRange("COLOR", color, 100);
                    break;
                case OSDState.Rating:
                    MyOnScreenDisplay.DrawRating(rating);
                    break;
                case OSDState.Mute:
                    if (mute == 0) MyOnScreenDisplay.DrawTextDisplay("MUTE", "OFF");
                    else MyOnScreenDisplay.DrawTextDisplay("MUTE", "ON");
                    break;
                case OSDState.Shuffle:
                    if (shuffle == 0) MyOnScreenDisplay.DrawTextDisplay("SHUFFLE", "OFF");
                    else MyOnScreenDisplay.DrawTextDisplay("SHUFFLE", "ON");
                    break;
                case OSDState.Repeat:
                    if (repeat == 0) MyOnScreenDisplay.DrawTextDisplay("REPEAT", "OFF");
                    else MyOnScreenDisplay.DrawTextDisplay("REPEAT", "ON");
                    break;
                default:
                    break;
            }
            return true;
        }

        public int GetOSDMode(ref bool success)
        {
            success = true;
            return OSDMode;
        }

        public bool SetOSDMode(int mode)
        {
            // Only 0, 1 and 2 are accepted; any other value returns false and changes nothing.
            if (mode >= 0 && mode < 3)
            {
                if (null != ScreenUpdateTimer) ScreenUpdateTimer.Enabled = (mode != 0);
                // The tick that would hide the overlay no longer runs.
                if (mode == 0) MyOnScreenDisplay.Visible = false;
                OSDMode = mode;
                return true;
            }
            return false;
        }

        public void MediaControl_PlayerChange(
	    	    object sender,
	    	    AxRalsaLia._IMediaViewEvents_PlayerChangeEvent e)
        {
            switch (e.iD)
            {
                case (int)PlayerChange.PlayState:
                    {
                        // When OSD is enabled, a player change to any play state other than
                        // stopped brings up the play display.
                        if (MyUrWmpService.OsdEnable() && e.value != (int)WMPPlayState.wmppsStopped) SetOSDState(OSDState.PlayState);
                        break;
                    }
                case (int)PlayerChange.WinState:
                    {
                        break;
                    }
                default:
                    {
                        break;
                    }
            }

        }
	}
}
