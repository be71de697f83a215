// Stand-in for the Windows Media Player (see Interfaces.cs). It renders nothing: it keeps the
// state that the controls change (the play state, the current playlist, item and position, the
// position advancing with the clock while playing; volume, mute, shuffle, repeat, full screen)
// and raises PlayStateChange when the play state changes. It also plays the player-side video
// plugin: while the program's video settings (Software\<maker>\<program>\Video\Settings under
// HKEY_CURRENT_USER) are enabled, it applies the New brightness, contrast and colour and writes
// them back under Current with the time stamp.
using System;
using System.IO;
using Microsoft.Win32;

namespace WMPLib
{
    public class WindowsMediaPlayerClass : IWMPPlayer4, IWMPControls, IWMPSettings
    {
        public event _WMPOCXEvents_PlayStateChangeEventHandler PlayStateChange;

        /// <summary>
        /// The picture levels in force, as the video plugin last applied them.
        /// </summary>
        public int Brightness = 50;
        public int Contrast = 50;
        public int Saturation = 50;

        private readonly MediaLibrary MyLibrary = new MediaLibrary();
        private readonly Random MyRandom = new Random();
        private readonly System.Windows.Forms.Timer MyTimer = new System.Windows.Forms.Timer();
        private Playlist MyPlaylist = new Playlist("", null);
        private int MyIndex = -1;
        private WMPPlayState MyState = WMPPlayState.wmppsUndefined;
        private double MyPosition;
        private DateTime MyStarted;
        private int MyVolume = 50;
        private bool MyMute;
        private bool MyShuffle;
        private bool MyLoop;
        private bool MyFullScreen;
        private string MyVideoKey;

        public WindowsMediaPlayerClass()
        {
            MyTimer.Interval = 250;
            MyTimer.Tick += delegate { Advance(); PollVideo(); };
            MyTimer.Enabled = true;
        }

        // ---------------------------------------------------------------- player

        public string URL
        {
            get { IWMPMedia m = currentMedia; return (m != null) ? m.sourceURL : ""; }
            set
            {
                Playlist pl;
                if (string.Equals(Path.GetExtension(value), ".m3u", StringComparison.OrdinalIgnoreCase) && File.Exists(value))
                {
                    pl = Playlist.Load(value, MyLibrary);
                }
                else
                {
                    pl = new Playlist(Path.GetFileNameWithoutExtension(value), null);
                    pl.Items.Add(MyLibrary.Find(value));
                }
                currentPlaylist = pl;
            }
        }

        public WMPPlayState playState
        {
            get { Advance(); return MyState; }
        }

        public IWMPControls controls { get { return this; } }
        public IWMPSettings settings { get { return this; } }
        public IWMPMediaCollection mediaCollection { get { return MyLibrary; } }
        public IWMPPlaylistCollection playlistCollection { get { return MyLibrary; } }
        public IWMPCdromCollection cdromCollection { get { return MyLibrary.Cdroms(); } }

        public IWMPMedia currentMedia
        {
            get
            {
                Advance();
                return (MyIndex >= 0 && MyIndex < MyPlaylist.count) ? MyPlaylist[MyIndex] : null;
            }
            set { playItem(value); }
        }

        /// <summary>
        /// Setting it starts the new playlist from its first item, as the player's auto start does.
        /// The player plays a copy: changes to Now Playing leave the playlist it came from.
        /// </summary>
        public IWMPPlaylist currentPlaylist
        {
            get { return MyPlaylist; }
            set
            {
                MyPlaylist = new Playlist(value.name, null);
                MyPlaylist.Items.AddRange(((Playlist)value).Items);
                MyIndex = -1;
                MyPosition = 0;
                SetState(WMPPlayState.wmppsStopped);
                play();
            }
        }

        public bool fullScreen
        {
            get { return MyFullScreen; }
            set { MyFullScreen = value; }
        }

        public IWMPMedia newMedia(string bstrURL)
        {
            return MyLibrary.Find(bstrURL);
        }

        /// <summary>
        /// An empty playlist outside the library (the program gives no URL).
        /// </summary>
        public IWMPPlaylist newPlaylist(string bstrName, string bstrURL)
        {
            return new Playlist(bstrName, null);
        }

        public void close()
        {
            stop();
            MyTimer.Dispose();
        }

        // ---------------------------------------------------------------- controls

        public double currentPosition
        {
            get { Advance(); return Position(); }
            set
            {
                MyPosition = Math.Max(0, value);
                MyStarted = DateTime.Now;
                Advance();
            }
        }

        public IWMPMedia currentItem
        {
            get { return currentMedia; }
            set { playItem(value); }
        }

        public void play()
        {
            if (MyState == WMPPlayState.wmppsPlaying) return;
            if (MyIndex < 0 || MyIndex >= MyPlaylist.count)
            {
                if (MyPlaylist.count == 0) return;
                MyIndex = MyShuffle ? MyRandom.Next(MyPlaylist.count) : 0;
                MyPosition = 0;
            }
            MyStarted = DateTime.Now;
            SetState(WMPPlayState.wmppsPlaying);
        }

        public void pause()
        {
            if (MyState != WMPPlayState.wmppsPlaying) return;
            MyPosition = Position();
            SetState(WMPPlayState.wmppsPaused);
        }

        public void stop()
        {
            MyPosition = 0;
            if (MyState != WMPPlayState.wmppsUndefined) SetState(WMPPlayState.wmppsStopped);
        }

        public void next()
        {
            int index = NextIndex();
            Go(index < 0 ? 0 : index);
        }

        public void previous()
        {
            Go(MyIndex <= 0 ? MyPlaylist.count - 1 : MyIndex - 1);
        }

        public void playItem(IWMPMedia pIWMPMedia)
        {
            int index = MyPlaylist.Items.IndexOf(pIWMPMedia);
            if (index < 0)
            {
                URL = pIWMPMedia.sourceURL;
                return;
            }
            Go(index);
            play();
        }

        // ---------------------------------------------------------------- settings

        public int volume
        {
            get { return MyVolume; }
            set { MyVolume = Math.Max(0, Math.Min(100, value)); }
        }

        public bool mute
        {
            get { return MyMute; }
            set { MyMute = value; }
        }

        public bool getMode(string bstrMode)
        {
            if (string.Equals(bstrMode, "shuffle", StringComparison.OrdinalIgnoreCase)) return MyShuffle;
            if (string.Equals(bstrMode, "loop", StringComparison.OrdinalIgnoreCase)) return MyLoop;
            return false;
        }

        public void setMode(string bstrMode, bool varMode)
        {
            if (string.Equals(bstrMode, "shuffle", StringComparison.OrdinalIgnoreCase)) MyShuffle = varMode;
            if (string.Equals(bstrMode, "loop", StringComparison.OrdinalIgnoreCase)) MyLoop = varMode;
        }

        // ---------------------------------------------------------------- the clock

        private double Position()
        {
            return (MyState == WMPPlayState.wmppsPlaying) ? MyPosition + (DateTime.Now - MyStarted).TotalSeconds : MyPosition;
        }

        private void SetState(WMPPlayState state)
        {
            MyState = state;
            if (PlayStateChange != null) PlayStateChange((int)state);
        }

        /// <summary>
        /// The item after the current one: a random other one while shuffling; -1 past the end of
        /// the playlist unless it repeats.
        /// </summary>
        private int NextIndex()
        {
            int count = MyPlaylist.count;
            if (count == 0) return -1;
            if (MyShuffle && count > 1) return (MyIndex + 1 + MyRandom.Next(count - 1)) % count;
            if (MyIndex + 1 < count) return MyIndex + 1;
            return MyLoop ? 0 : -1;
        }

        /// <summary>
        /// Moves to an item from its start, going on playing if the player played.
        /// </summary>
        private void Go(int index)
        {
            if (index < 0 || index >= MyPlaylist.count) return;
            MyIndex = index;
            MyPosition = 0;
            MyStarted = DateTime.Now;
            if (MyState == WMPPlayState.wmppsPlaying)
            {
                SetState(WMPPlayState.wmppsTransitioning);
                SetState(WMPPlayState.wmppsPlaying);
            }
        }

        /// <summary>
        /// Moves on past the items whose end the clock has passed; past the last one the player
        /// stops, unless it repeats. An item without a duration plays until it is stopped.
        /// </summary>
        private void Advance()
        {
            while (MyState == WMPPlayState.wmppsPlaying && MyIndex >= 0 && MyIndex < MyPlaylist.count)
            {
                double duration = MyPlaylist[MyIndex].duration;
                double position = Position();
                if (duration <= 0 || position < duration) return;
                int index = NextIndex();
                if (index < 0)
                {
                    MyIndex = 0;
                    MyPosition = 0;
                    SetState(WMPPlayState.wmppsMediaEnded);
                    SetState(WMPPlayState.wmppsStopped);
                    return;
                }
                MyIndex = index;
                MyPosition = position - duration;
                MyStarted = DateTime.Now;
                SetState(WMPPlayState.wmppsTransitioning);
                SetState(WMPPlayState.wmppsPlaying);
            }
        }

        // ---------------------------------------------------------------- the video plugin

        private void PollVideo()
        {
            try
            {
                if (MyVideoKey == null) MyVideoKey = FindVideoKey();
                if (MyVideoKey == null) return;
                using (RegistryKey settings = Registry.CurrentUser.OpenSubKey(MyVideoKey))
                using (RegistryKey fresh = Registry.CurrentUser.OpenSubKey(MyVideoKey + @"\New"))
                using (RegistryKey current = Registry.CurrentUser.OpenSubKey(MyVideoKey + @"\Current", true))
                {
                    if (settings == null || fresh == null || current == null) return;
                    if (Convert.ToInt32(settings.GetValue("Enable", 0)) == 0) return;
                    Brightness = Convert.ToInt32(fresh.GetValue("Brightness", Brightness));
                    Contrast = Convert.ToInt32(fresh.GetValue("Contrast", Contrast));
                    Saturation = Convert.ToInt32(fresh.GetValue("Saturation", Saturation));
                    current.SetValue("Brightness", Brightness, RegistryValueKind.DWord);
                    current.SetValue("Contrast", Contrast, RegistryValueKind.DWord);
                    current.SetValue("Saturation", Saturation, RegistryValueKind.DWord);
                    long now = (DateTime.UtcNow.Ticks - new DateTime(1970, 1, 1).Ticks) / TimeSpan.TicksPerSecond;
                    current.SetValue("TimeStamp", now, RegistryValueKind.QWord);
                }
            }
            catch (Exception)
            {
                MyVideoKey = null;
            }
        }

        /// <summary>
        /// The first Software\maker\program key that holds Video\Settings\New.
        /// </summary>
        private static string FindVideoKey()
        {
            using (RegistryKey software = Registry.CurrentUser.OpenSubKey("Software"))
            {
                if (software == null) return null;
                foreach (string maker in software.GetSubKeyNames())
                {
                    using (RegistryKey mk = software.OpenSubKey(maker))
                    {
                        if (mk == null) continue;
                        foreach (string program in mk.GetSubKeyNames())
                        {
                            string key = @"Software\" + maker + @"\" + program + @"\Video\Settings";
                            using (RegistryKey found = Registry.CurrentUser.OpenSubKey(key + @"\New"))
                            {
                                if (found != null) return key;
                            }
                        }
                    }
                }
            }
            return null;
        }
    }
}
