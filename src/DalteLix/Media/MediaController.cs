using System;
using System.Collections.Generic;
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
        /// The player's rating (UserRating, or another rating attribute, 0-99) in stars:
        /// 0 unrated, 1-12 one star, 13-37 two, 38-62 three, 63-86 four, 87-99 five.
        /// </summary>
        private static int GetRatingInStars(IWMPMedia media, string attribute = "UserRating")
        {
            int rating = 0;
            int.TryParse(media.getItemInfo(attribute), out rating);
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

        // ---------------------------------------------------------------- the library: pages

        /// <summary>
        /// Cuts one page from a fixed list of rows and their row codes: page_strings and page_opts
        /// get the rows from offset, at most page_size of them; last_offset is the count of rows
        /// on the page, total_count the count of the list. An offset outside the list is reset to
        /// 0. No list (both arrays null) makes an empty page. False when the arrays don't pair
        /// or the page size is not positive.
        /// </summary>
        public static bool CreateStringsPage(string[] strings, int[] opts, ref int offset, int page_size,
            ref int last_offset, ref int total_count, ref string[] page_strings, ref int[] page_opts)
        {
            last_offset = 0;
            total_count = 0;
            page_strings = null;
            page_opts = null;
            if ((strings == null) != (opts == null)) return false;
            if (strings != null && strings.Length != opts.Length) return false;
            if (page_size <= 0) return false;

            total_count = (strings != null) ? strings.Length : 0;
            if (offset < 0 || offset >= total_count) offset = 0;
            if (total_count == 0) return true;

            last_offset = Math.Min(page_size, total_count - offset);
            page_strings = new string[last_offset];
            page_opts = new int[last_offset];
            Array.Copy(strings, offset, page_strings, 0, last_offset);
            Array.Copy(opts, offset, page_opts, 0, last_offset);
            return true;
        }

        /// <summary>
        /// One page of a list of names, paged as CreateStringsPage does.
        /// </summary>
        private static string[] CreateNamesPage(string[] names, ref int offset, int page_size, ref int last_offset, ref int total_count)
        {
            string[] page = null;
            int[] opts = null;
            CreateStringsPage(names, new int[names.Length], ref offset, page_size, ref last_offset, ref total_count, ref page, ref opts);
            return page;
        }

        /// <summary>
        /// One page of a playlist's item names.
        /// </summary>
        public static string[] CreatePlayListPage(IWMPPlaylist pl, ref int offset, int page_size, ref int last_offset, ref int total_count)
        {
            string[] names = new string[pl.count];
            for (int i = 0; i < names.Length; i++) names[i] = pl[i].name;
            return CreateNamesPage(names, ref offset, page_size, ref last_offset, ref total_count);
        }

        /// <summary>
        /// One page of the optical drives; with none, the one row says so.
        /// </summary>
        public static string[] CreateCdromPage(IWMPCdromCollection cdc, ref int offset, int page_size, ref int last_offset, ref int total_count)
        {
            string[] names = new string[cdc.count];
            for (int i = 0; i < names.Length; i++) names[i] = cdc.Item(i).driveSpecifier;
            if (names.Length == 0) names = new string[] { "No DVD/CD Drive" };
            return CreateNamesPage(names, ref offset, page_size, ref last_offset, ref total_count);
        }

        public static bool IsStaticPlaylist(IWMPPlaylist pl)
        {
            return pl != null && string.Equals(pl.getItemInfo("PlaylistType"), "Static", StringComparison.OrdinalIgnoreCase);
        }

        private IWMPMediaCollection2 Library()
        {
            return (IWMPMediaCollection2)MyPlayer.mediaCollection;
        }

        /// <summary>
        /// A query of the items whose attributes hold the chosen values: query_operator[i] is a
        /// row of the distinct values of attributes[i] among the items the rows before it chose,
        /// so each level lists as the page it was chosen on did. values gets the chosen values.
        /// No attributes means all items; null when a row is out of range.
        /// </summary>
        private IWMPQuery CreateQuery(string media_type, string[] attributes, int[] query_operator, ref string[] values)
        {
            values = null;
            if (MyPlayer == null) return null;
            IWMPQuery query = Library().createQuery();
            if (attributes == null) return query;
            if (query_operator == null || query_operator.Length != attributes.Length) return null;

            values = new string[attributes.Length];
            for (int i = 0; i < attributes.Length; i++)
            {
                IWMPStringCollection choices = Library().getStringCollectionByQuery(attributes[i], query, media_type, attributes[i], true);
                if (query_operator[i] < 0 || query_operator[i] >= choices.count) return null;
                values[i] = choices.Item(query_operator[i]);
                query.addCondition(attributes[i], "Equals", values[i]);
            }
            return query;
        }

        /// <summary>
        /// One page of the distinct values of an attribute ("Artist", "WM/AlbumTitle", ...) over
        /// the items of the media type ("audio", "video", "photo") that the chosen rows select
        /// (see CreateQuery), in a stable order.
        /// </summary>
        public string[] CreateAttributePage(string media_type, string attribute, string[] attributes, int[] query_operator, ref string[] values,
            ref int offset, int page_size, ref int last_offset, ref int total_count)
        {
            last_offset = 0;
            total_count = 0;
            IWMPQuery query = CreateQuery(media_type, attributes, query_operator, ref values);
            if (query == null)
            {
                offset = 0;
                return null;
            }
            IWMPStringCollection found = Library().getStringCollectionByQuery(attribute, query, media_type, attribute, true);
            string[] names = new string[found.count];
            for (int i = 0; i < names.Length; i++) names[i] = found.Item(i);
            return CreateNamesPage(names, ref offset, page_size, ref last_offset, ref total_count);
        }

        /// <summary>
        /// The items of the media type that the chosen rows select (see CreateQuery).
        /// </summary>
        public IWMPPlaylist CreatePlayList(string media_type, string[] attributes, int[] query_operator, ref string[] values)
        {
            IWMPQuery query = CreateQuery(media_type, attributes, query_operator, ref values);
            return (query != null) ? Library().getPlaylistByQuery(query, media_type, "", true) : null;
        }

        public IWMPPlaylist GetPlayListByEffectiveRating(string media_type, int stars)
        {
            return GetPlayListByRating(media_type, "UserEffectiveRating", stars);
        }

        public IWMPPlaylist GetPlayListByUserRating(string media_type, int stars)
        {
            return GetPlayListByRating(media_type, "UserRating", stars);
        }

        private IWMPPlaylist GetPlayListByRating(string media_type, string attribute, int stars)
        {
            if (MyPlayer == null || stars < STARS.MIN || stars > STARS.MAX) return null;
            IWMPPlaylist all = Library().getPlaylistByQuery(Library().createQuery(), media_type, "", true);
            IWMPPlaylist pl = MyPlayer.newPlaylist(media_type, "");
            for (int i = 0; i < all.count; i++)
            {
                if (GetRatingInStars(all[i], attribute) == stars) pl.appendItem(all[i]);
            }
            return pl;
        }

        public IWMPPlaylistArray GetAllPlayLists()
        {
            return (MyPlayer != null) ? MyPlayer.playlistCollection.getAll() : null;
        }

        /// <summary>
        /// The names of the library's playlists, or of its static ones alone (those the phone can
        /// add to); null when there are none.
        /// </summary>
        public string[] GetAllPlayLists(bool static_only)
        {
            IWMPPlaylistArray all = GetAllPlayLists();
            if (all == null) return null;
            List<string> names = new List<string>();
            for (int i = 0; i < all.count; i++)
            {
                if (!static_only || IsStaticPlaylist(all.Item(i))) names.Add(all.Item(i).name);
            }
            return (names.Count > 0) ? names.ToArray() : null;
        }

        /// <summary>
        /// One page of the library's playlist names, in GetAllPlayLists() order.
        /// </summary>
        public string[] CreatePlayListsCollectionPage(ref int offset, int page_size, ref int last_offset, ref int total_count)
        {
            IWMPPlaylistArray all = GetAllPlayLists();
            string[] names = new string[(all != null) ? all.count : 0];
            for (int i = 0; i < names.Length; i++) names[i] = all.Item(i).name;
            return CreateNamesPage(names, ref offset, page_size, ref last_offset, ref total_count);
        }

        public IWMPCdromCollection GetAllCdroms()
        {
            return (MyPlayer != null) ? MyPlayer.cdromCollection : null;
        }

        /// <summary>
        /// Now Playing.
        /// </summary>
        public IWMPPlaylist GetCurrentPlaylist()
        {
            return (MyPlayer != null) ? MyPlayer.currentPlaylist : null;
        }

        // ---------------------------------------------------------------- the library: actions

        private static IWMPMedia ItemOf(IWMPPlaylist pl, int index)
        {
            return (pl != null && index >= 0 && index < pl.count) ? pl[index] : null;
        }

        /// <summary>
        /// The media files of the file's folder, in the order the disk pages list them.
        /// </summary>
        private List<string> MediaFilesBeside(string url)
        {
            List<string> files = new List<string>();
            foreach (string file in Directory.GetFiles(Path.GetDirectoryName(url)))
            {
                if (IsMediaFile(file)) files.Add(file);
            }
            return files;
        }

        /// <summary>
        /// Plays a playlist's item: alone, or with the whole list (Now Playing becomes the list)
        /// from that item on.
        /// </summary>
        public void LoadMedia(IWMPPlaylist pl, int index, bool wholeList)
        {
            IWMPMedia media = ItemOf(pl, index);
            if (MyPlayer == null || media == null) return;
            IWMPPlaylist list = pl;
            if (!wholeList)
            {
                list = MyPlayer.newPlaylist(media.name, "");
                list.appendItem(media);
            }
            MyPlayer.currentPlaylist = list;
            MyPlayer.controls.playItem(media);
            MyOnScreenManager.SetOSDState(OSDState.PlayState);
        }

        /// <summary>
        /// Plays the item of Now Playing at index.
        /// </summary>
        public void LoadMedia(int index)
        {
            IWMPMedia media = ItemOf(GetCurrentPlaylist(), index);
            if (media == null) return;
            MyPlayer.controls.playItem(media);
            MyOnScreenManager.SetOSDState(OSDState.PlayState);
        }

        /// <summary>
        /// Plays the media files of the file's folder, from that file on.
        /// </summary>
        public void LoadAllMedia(string url)
        {
            if (MyPlayer == null) return;
            IWMPPlaylist list = MyPlayer.newPlaylist(Path.GetFileName(Path.GetDirectoryName(url)), "");
            List<string> files = MediaFilesBeside(url);
            foreach (string file in files) list.appendItem(MyPlayer.newMedia(file));
            LoadMedia(list, Math.Max(0, files.IndexOf(url)), true);
        }

        public void AddToNowPlaying(IWMPPlaylist pl, int index)
        {
            IWMPMedia media = ItemOf(pl, index);
            if (media != null) GetCurrentPlaylist().appendItem(media);
        }

        public void AddToNowPlaying(string url)
        {
            if (MyPlayer != null) GetCurrentPlaylist().appendItem(MyPlayer.newMedia(url));
        }

        public void AddAllToNowPlaying(IWMPPlaylist pl)
        {
            for (int i = 0; pl != null && i < pl.count; i++) AddToNowPlaying(pl, i);
        }

        /// <summary>
        /// Adds the media files of the file's folder.
        /// </summary>
        public void AddAllToNowPlaying(string url)
        {
            foreach (string file in MediaFilesBeside(url)) AddToNowPlaying(file);
        }

        private IWMPPlaylist GetStaticPlaylist(string name)
        {
            IWMPPlaylistArray found = (MyPlayer != null) ? MyPlayer.playlistCollection.getByName(name) : null;
            return (found != null && found.count > 0 && IsStaticPlaylist(found.Item(0))) ? found.Item(0) : null;
        }

        public void AddToStaticPlaylist(IWMPPlaylist pl, int index, string name)
        {
            IWMPPlaylist target = GetStaticPlaylist(name);
            IWMPMedia media = ItemOf(pl, index);
            if (target != null && media != null) target.appendItem(media);
        }

        public void AddToStaticPlaylist(string url, string name)
        {
            IWMPPlaylist target = GetStaticPlaylist(name);
            if (target != null) target.appendItem(MyPlayer.newMedia(url));
        }

        public void AddAllToStaticPlaylist(IWMPPlaylist pl, string name)
        {
            for (int i = 0; pl != null && i < pl.count; i++) AddToStaticPlaylist(pl, i, name);
        }

        public void AddAllToStaticPlaylist(string url, string name)
        {
            foreach (string file in MediaFilesBeside(url)) AddToStaticPlaylist(file, name);
        }

        public void AddToLibrary(string url)
        {
            if (MyPlayer != null) MyPlayer.mediaCollection.add(url);
        }

        public void AddAllToLibrary(string url)
        {
            foreach (string file in MediaFilesBeside(url)) AddToLibrary(file);
        }

        /// <summary>
        /// The item's rating in stars (0 for no item); current_item tells whether it is the one
        /// playing.
        /// </summary>
        public int GetMediaRatingInStars(IWMPPlaylist pl, int index, ref bool current_item)
        {
            IWMPMedia media = ItemOf(pl, index);
            current_item = media != null && MyPlayer != null && media == MyPlayer.currentMedia;
            return (media != null) ? GetRatingInStars(media) : STARS.S_UNRATED;
        }

        public void SetMediaRatingInStars(IWMPPlaylist pl, int index, int stars)
        {
            IWMPMedia media = ItemOf(pl, index);
            if (media != null && stars >= STARS.MIN && stars <= STARS.MAX) media.setItemInfo("UserRating", GetUserRating(stars).ToString());
        }

        /// <summary>
        /// Takes the item out of the library (its file stays).
        /// </summary>
        public void DeleteMedia(IWMPPlaylist pl, int index)
        {
            IWMPMedia media = ItemOf(pl, index);
            if (media != null) MyPlayer.mediaCollection.remove(media, false);
        }

        /// <summary>
        /// Takes the item out of the playlist.
        /// </summary>
        public void RemoveMedia(IWMPPlaylist pl, int index)
        {
            IWMPMedia media = ItemOf(pl, index);
            if (media != null) pl.removeItem(media);
        }

        /// <summary>
        /// Empties the playlist; emptying Now Playing stops the player.
        /// </summary>
        public void RemoveAllMedia(IWMPPlaylist pl)
        {
            if (pl == GetCurrentPlaylist()) MyPlayer.controls.stop();
            pl.clear();
        }

        public void MoveMediaInPlayList(IWMPPlaylist pl, int index, int new_index)
        {
            if (ItemOf(pl, index) != null && ItemOf(pl, new_index) != null) pl.moveItem(index, new_index);
        }

        /// <summary>
        /// The item's details as text lines: title, artist, album, genre, duration, rating and
        /// file; null for no item.
        /// </summary>
        public string[] GetMediaDetails(IWMPPlaylist pl, int index)
        {
            IWMPMedia media = ItemOf(pl, index);
            if (media == null) return null;
            return new string[] {
                "Title: " + media.name,
                "Artist: " + media.getItemInfo("Artist"),
                "Album: " + media.getItemInfo("WM/AlbumTitle"),
                "Genre: " + media.getItemInfo("WM/Genre"),
                "Duration: " + media.durationString,
                "Rating: " + GetRatingInStars(media) + " / " + STARS.MAX,
                "File: " + media.sourceURL };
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
