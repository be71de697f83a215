using System;
using System.IO;

using AxRalsaLia;
using WMPLib;

using DalteLix.Display;
using DalteLix.Message.Server;
using DalteLix.Video;

namespace DalteLix.Media
{
    /// <summary>
    /// The media player as the program drives it: the player that the media view hosts, the
    /// on-screen display of its state, and the video levels of the player-side video plugin.
    /// </summary>
    public class MediaController
    {
        /// <summary>
        /// Volume and picture levels run 0-100 and move by this much a step; a rating moves by
        /// one star.
        /// </summary>
        public const int LEVELSTEP = 5;

        private UrWmpService MyUrWmpService;
        private AxCMediaView MyMediaView;
        private IWMPPlayer4 MyPlayer;
        private MediaManager MyMediaManager;
        private OnScreenManager MyOnScreenManager;
        private VideoController MyVideoController;

        public MediaController(UrWmpService bsvr, AxCMediaView view, MediaManager mm)
        {
            MyUrWmpService = bsvr;
            MyMediaView = view;
            MyMediaManager = mm;

            MyMediaView.CreatePlayer();
            object player = null;
            MyMediaView.GetIWMPPlayer4(ref player);
            MyPlayer = (IWMPPlayer4)player;

            MyOnScreenManager = new OnScreenManager(bsvr, this);
            MyMediaView.PlayerChange += new _IMediaViewEvents_PlayerChangeEventHandler(MyOnScreenManager.MediaControl_PlayerChange);

            MyVideoController = new VideoController();
            MyVideoController.CreateKeys(bsvr.GetConfigState().WmpPlugin);
        }

        public OnScreenManager GetOnScreenManager()
        {
            return MyOnScreenManager;
        }

        public VideoController GetVideoController()
        {
            return MyVideoController;
        }

        /// <summary>
        /// Applies one of the phone's player functions (PLAYERACTION.FUNCTION) with its step
        /// (PLAYERACTION.STEP), and puts the OSD into the state that shows the change.
        /// </summary>
        public void ExecutePlayerAction(int function, int value)
        {
            if (MyPlayer == null) return;

            bool success = false;
            OSDState state = OSDState.PlayState;
            IWMPControls controls = MyPlayer.controls;
            IWMPSettings settings = MyPlayer.settings;

            switch (function)
            {
                case PLAYERACTION.FUNCTION.PLAY:
                    if (MyPlayer.playState == WMPPlayState.wmppsPlaying) controls.pause();
                    else controls.play();
                    break;
                case PLAYERACTION.FUNCTION.STOP:
                    controls.stop();
                    break;
                case PLAYERACTION.FUNCTION.NEXT:
                    if (value == PLAYERACTION.STEP.DECREASE) controls.previous();
                    else controls.next();
                    break;
                case PLAYERACTION.FUNCTION.FORWARD:
                    Skip(MyUrWmpService.GetConfigState().SkipStep);
                    break;
                case PLAYERACTION.FUNCTION.REWIND:
                    Skip(-MyUrWmpService.GetConfigState().SkipStep);
                    break;
                case PLAYERACTION.FUNCTION.VOLUME:
                    settings.volume = StepLevel(settings.volume, value, 0, 100, LEVELSTEP);
                    state = OSDState.Volume;
                    break;
                case PLAYERACTION.FUNCTION.BRIGHTNESS:
                    MyVideoController.SetNewBrightness(StepLevel(MyVideoController.GetNewBrightness(ref success), value, 0, 100, LEVELSTEP));
                    MyVideoController.ResetPoll();
                    state = OSDState.Brightness;
                    break;
                case PLAYERACTION.FUNCTION.CONTRAST:
                    MyVideoController.SetNewContrast(StepLevel(MyVideoController.GetNewContrast(ref success), value, 0, 100, LEVELSTEP));
                    MyVideoController.ResetPoll();
                    state = OSDState.Contrast;
                    break;
                case PLAYERACTION.FUNCTION.COLOR:
                    MyVideoController.SetNewColor(StepLevel(MyVideoController.GetNewColor(ref success), value, 0, 100, LEVELSTEP));
                    MyVideoController.ResetPoll();
                    state = OSDState.Color;
                    break;
                case PLAYERACTION.FUNCTION.RATING:
                    IWMPMedia media = MyPlayer.currentMedia;
                    if (media != null)
                    {
                        int stars = StepLevel(GetRatingInStars(media), value, STARS.MIN, STARS.MAX, 1);
                        media.setItemInfo("UserRating", GetUserRating(stars).ToString());
                    }
                    state = OSDState.Rating;
                    break;
                case PLAYERACTION.FUNCTION.SHUFFLE:
                    settings.setMode("shuffle", StepSwitch(settings.getMode("shuffle"), value));
                    state = OSDState.Shuffle;
                    break;
                case PLAYERACTION.FUNCTION.REPEAT:
                    settings.setMode("loop", StepSwitch(settings.getMode("loop"), value));
                    state = OSDState.Repeat;
                    break;
                case PLAYERACTION.FUNCTION.MUTE:
                    settings.mute = StepSwitch(settings.mute, value);
                    state = OSDState.Mute;
                    break;
                case PLAYERACTION.FUNCTION.WINDOW:
                    MyMediaView.WindowMode = StepSwitch(MyMediaView.WindowMode != 0, value) ? 1 : 0;
                    break;
                case PLAYERACTION.FUNCTION.OSD:
                    int mode = MyOnScreenManager.GetOSDMode(ref success);
                    MyOnScreenManager.SetOSDMode(value == PLAYERACTION.STEP.TOOGLE ? (mode + 1) % 3 : StepLevel(mode, value, 0, 2, 1));
                    break;
                case PLAYERACTION.FUNCTION.UPDATE:
                    MyMediaView.EvokePlayerChange((int)PlayerChange.PlayState, (int)MyPlayer.playState, 0);
                    break;
                default:
                    return;
            }
            MyOnScreenManager.SetOSDState(state);
        }

        /// <summary>
        /// A level moved one unit up (INCREASE, UP) or down (DECREASE, DOWN), held within min and
        /// max; any other step leaves it.
        /// </summary>
        private static int StepLevel(int current, int step, int min, int max, int unit)
        {
            int level = current;
            if (step == PLAYERACTION.STEP.INCREASE || step == PLAYERACTION.STEP.UP) level += unit;
            else if (step == PLAYERACTION.STEP.DECREASE || step == PLAYERACTION.STEP.DOWN) level -= unit;
            return Math.Max(min, Math.Min(max, level));
        }

        /// <summary>
        /// A switch turned over (TOOGLE), on (START, UP, INCREASE) or off (STOP, DOWN, DECREASE).
        /// </summary>
        private static bool StepSwitch(bool current, int step)
        {
            switch (step)
            {
                case PLAYERACTION.STEP.TOOGLE: return !current;
                case PLAYERACTION.STEP.START:
                case PLAYERACTION.STEP.UP:
                case PLAYERACTION.STEP.INCREASE: return true;
                case PLAYERACTION.STEP.STOP:
                case PLAYERACTION.STEP.DOWN:
                case PLAYERACTION.STEP.DECREASE: return false;
            }
            return current;
        }

        /// <summary>
        /// Moves the position by seconds, held within the current item.
        /// </summary>
        private void Skip(int seconds)
        {
            IWMPMedia media = MyPlayer.currentMedia;
            if (media == null) return;
            double position = Math.Max(0, MyPlayer.controls.currentPosition + seconds);
            if (media.duration > 0) position = Math.Min(media.duration, position);
            MyPlayer.controls.currentPosition = position;
        }

        /// <summary>
        /// The player's rating (UserRating 0-99) in stars: 0 unrated, 1-12 one star, 13-37 two,
        /// 38-62 three, 63-86 four, 87-99 five.
        /// </summary>
        private static int GetRatingInStars(IWMPMedia media)
        {
            int rating = 0;
            int.TryParse(media.getItemInfo("UserRating"), out rating);
            if (rating <= 0) return STARS.S_UNRATED;
            if (rating < 13) return STARS.S_1_STAR;
            if (rating < 38) return STARS.S_2_STARS;
            if (rating < 63) return STARS.S_3_STARS;
            if (rating < 87) return STARS.S_4_STARS;
            return STARS.S_5_STARS;
        }

        /// <summary>
        /// The UserRating the player stores for stars: 0, 1, 25, 50, 75, 99.
        /// </summary>
        private static int GetUserRating(int stars)
        {
            int[] ratings = { 0, 1, 25, 50, 75, 99 };
            return ratings[Math.Max(STARS.MIN, Math.Min(STARS.MAX, stars))];
        }

        /// <summary>
        /// The play state as the phone and the OSD show it: 0 stop, 1 play, 2 pause, 3 rewind,
        /// 4 forward.
        /// </summary>
        private int GetPlayState()
        {
            switch (MyPlayer.playState)
            {
                case WMPPlayState.wmppsPlaying:
                case WMPPlayState.wmppsTransitioning:
                case WMPPlayState.wmppsBuffering:
                    return 1;
                case WMPPlayState.wmppsPaused: return 2;
                case WMPPlayState.wmppsScanReverse: return 3;
                case WMPPlayState.wmppsScanForward: return 4;
            }
            return 0;
        }

        /// <summary>
        /// The player's state for the phone: play state (0-4), volume, mute, shuffle, repeat,
        /// rating in stars, position and duration in seconds, brightness, contrast, colour,
        /// full screen; switches are 0 or 1.
        /// </summary>
        public void GetCurrentMediaState(ref int[] state)
        {
            int playstate = 0, status = 0, mute = 0, shuffle = 0, repeat = 0, volume = 0;
            int brightness = 0, contrast = 0, color = 0, position = 0, duration = 0, rating = 0;
            bool valid = false, url = false;
            string name = string.Empty;
            GetCurrentSummaryState(ref playstate, ref status, ref mute, ref shuffle, ref repeat, ref volume,
                ref brightness, ref contrast, ref color, ref valid, ref name, ref position, ref duration, ref rating, ref url);
            state = new int[] { playstate, volume, mute, shuffle, repeat, rating, position, duration,
                brightness, contrast, color, (MyMediaView.WindowMode != 0) ? 1 : 0 };
        }

        /// <summary>
        /// The current media's details for the phone: title, artist, album, genre, duration
        /// ("mm:ss") and source URL; empty strings when nothing is loaded.
        /// </summary>
        public void GetCurrentMediaInfo(ref string[] info)
        {
            IWMPMedia media = (MyPlayer != null) ? MyPlayer.currentMedia : null;
            if (media == null)
            {
                info = new string[] { "", "", "", "", "", "" };
                return;
            }
            info = new string[] { media.name, media.getItemInfo("Artist"), media.getItemInfo("WM/AlbumTitle"),
                media.getItemInfo("WM/Genre"), media.durationString, media.sourceURL };
        }

        /// <summary>
        /// Everything the OSD shows. status is the player's own play state (WMPPlayState);
        /// filename is the current media's title; url tells whether it plays from a URL rather
        /// than a file.
        /// </summary>
        public void GetCurrentSummaryState(
            ref int playstate,
            ref int status,
            ref int mute,
            ref int shuffle,
            ref int repeat,
            ref int volume,
            ref int brightness,
            ref int contrast,
            ref int color,
            ref bool filename_valid,
            ref string filename,
            ref int position,
            ref int duration,
            ref int rating,
            ref bool url)
        {
            bool success = false;
            brightness = MyVideoController.GetCurrentBrightness(ref success);
            contrast = MyVideoController.GetCurrentContrast(ref success);
            color = MyVideoController.GetCurrentColor(ref success);
            if (MyPlayer == null) return;

            IWMPSettings settings = MyPlayer.settings;
            playstate = GetPlayState();
            status = (int)MyPlayer.playState;
            mute = settings.mute ? 1 : 0;
            shuffle = settings.getMode("shuffle") ? 1 : 0;
            repeat = settings.getMode("loop") ? 1 : 0;
            volume = settings.volume;

            IWMPMedia media = MyPlayer.currentMedia;
            filename_valid = (media != null);
            if (media == null) return;
            filename = media.name;
            position = (int)MyPlayer.controls.currentPosition;
            duration = (int)media.duration;
            rating = GetRatingInStars(media);
            Uri uri;
            url = Uri.TryCreate(media.sourceURL, UriKind.Absolute, out uri) && !uri.IsFile;
        }

        /// <summary>
        /// Whether the file's extension is one of the media types (MediaManager's list).
        /// </summary>
        public bool IsMediaFile(string path)
        {
            return MyMediaManager.GetMediaTypes().Contains(GetExtension(path));
        }

        /// <summary>
        /// Whether the file is one of the player's own formats.
        /// </summary>
        public bool IsNativeFile(string path)
        {
            return Array.IndexOf(MyMediaManager.DefaultMediaTypeArray, GetExtension(path)) >= 0;
        }

        private static string GetExtension(string path)
        {
            return Path.GetExtension(path).TrimStart('.').ToUpperInvariant();
        }

        /// <summary>
        /// Plays a file or URL (a playlist file plays as a playlist).
        /// </summary>
        public void LoadMedia(string url)
        {
            if (MyPlayer == null) return;
            MyPlayer.URL = url;
            MyOnScreenManager.SetOSDState(OSDState.PlayState);
        }

        /// <summary>
        /// The player options the phone lists and toggles by row: shuffle, repeat, mute, full
        /// screen, each with its state.
        /// </summary>
        public string[] GetPlayerOptions()
        {
            if (MyPlayer == null) return null;
            IWMPSettings settings = MyPlayer.settings;
            bool[] on = { settings.getMode("shuffle"), settings.getMode("loop"), settings.mute, MyMediaView.WindowMode != 0 };
            string[] labels = { "Shuffle", "Repeat", "Mute", "Full Screen" };
            for (int i = 0; i < labels.Length; i++)
            {
                labels[i] += on[i] ? ": On" : ": Off";
            }
            return labels;
        }

        public void TogglePlayerOption(int option)
        {
            int[] functions = { PLAYERACTION.FUNCTION.SHUFFLE, PLAYERACTION.FUNCTION.REPEAT, PLAYERACTION.FUNCTION.MUTE, PLAYERACTION.FUNCTION.WINDOW };
            if (option >= 0 && option < functions.Length)
            {
                ExecutePlayerAction(functions[option], PLAYERACTION.STEP.TOOGLE);
            }
        }

        /// <summary>
        /// Stops the OSD and the player, when the program ends.
        /// </summary>
        public void Close()
        {
            MyOnScreenManager.Stop();
            MyMediaView.DestroyPlayer();
            MyPlayer = null;
        }
    }
}
