// Stand-in for the Windows Media Player interop (WMPLib), which is not on these machines: the
// interfaces keep their type-library names and carry only the members the program calls. The one
// player behind them is WindowsMediaPlayerClass (WindowsMediaPlayerClass.cs); its library and
// playlists are in Library.cs.
namespace WMPLib
{
    public enum WMPPlayState
    {
        wmppsUndefined = 0,
        wmppsStopped = 1,
        wmppsPaused = 2,
        wmppsPlaying = 3,
        wmppsScanForward = 4,
        wmppsScanReverse = 5,
        wmppsBuffering = 6,
        wmppsWaiting = 7,
        wmppsMediaEnded = 8,
        wmppsTransitioning = 9,
        wmppsReady = 10,
        wmppsReconnecting = 11,
        wmppsLast = 12
    }

    public delegate void _WMPOCXEvents_PlayStateChangeEventHandler(int NewState);

    public interface IWMPPlayer4
    {
        string URL { get; set; }
        WMPPlayState playState { get; }
        IWMPControls controls { get; }
        IWMPSettings settings { get; }
        IWMPMedia currentMedia { get; set; }
        IWMPPlaylist currentPlaylist { get; set; }
        IWMPMediaCollection mediaCollection { get; }
        IWMPPlaylistCollection playlistCollection { get; }
        IWMPCdromCollection cdromCollection { get; }
        bool fullScreen { get; set; }
        IWMPMedia newMedia(string bstrURL);
        IWMPPlaylist newPlaylist(string bstrName, string bstrURL);
        void close();
    }

    public interface IWMPControls
    {
        double currentPosition { get; set; }
        IWMPMedia currentItem { get; set; }
        void play();
        void pause();
        void stop();
        void next();
        void previous();
        void playItem(IWMPMedia pIWMPMedia);
    }

    public interface IWMPSettings
    {
        int volume { get; set; }
        bool mute { get; set; }
        bool getMode(string bstrMode);
        void setMode(string bstrMode, bool varMode);
    }

    public interface IWMPMedia
    {
        string name { get; }
        string sourceURL { get; }
        double duration { get; }
        string durationString { get; }
        string getItemInfo(string bstrItemName);
        void setItemInfo(string bstrItemName, string bstrVal);
    }

    public interface IWMPPlaylist
    {
        int count { get; }
        string name { get; }
        IWMPMedia this[int lIndex] { get; }
        string getItemInfo(string bstrName);
        void appendItem(IWMPMedia pIWMPMedia);
        void removeItem(IWMPMedia pIWMPMedia);
        void moveItem(int lIndexOld, int lIndexNew);
        void clear();
    }

    public interface IWMPPlaylistArray
    {
        int count { get; }
        IWMPPlaylist Item(int lIndex);
    }

    public interface IWMPPlaylistCollection
    {
        IWMPPlaylistArray getAll();
        IWMPPlaylistArray getByName(string bstrName);
    }

    public interface IWMPStringCollection
    {
        int count { get; }
        string Item(int lIndex);
    }

    public interface IWMPMediaCollection
    {
        IWMPPlaylist getAll();
        IWMPPlaylist getByAttribute(string bstrAttribute, string bstrValue);
        IWMPStringCollection getAttributeStringCollection(string bstrAttribute, string bstrMediaType);
        IWMPMedia add(string bstrURL);
        void remove(IWMPMedia pItem, bool varfDeleteFile);
    }

    public interface IWMPMediaCollection2 : IWMPMediaCollection
    {
        IWMPQuery createQuery();
        IWMPPlaylist getPlaylistByQuery(IWMPQuery pQuery, string bstrMediaType, string bstrSortAttribute, bool fSortAscending);
        IWMPStringCollection getStringCollectionByQuery(string bstrAttribute, IWMPQuery pQuery, string bstrMediaType, string bstrSortAttribute, bool fSortAscending);
    }

    public interface IWMPQuery
    {
        void addCondition(string bstrAttribute, string bstrOperator, string bstrValue);
    }

    public interface IWMPCdrom
    {
        string driveSpecifier { get; }
        IWMPPlaylist Playlist { get; }
        void eject();
    }

    public interface IWMPCdromCollection
    {
        int count { get; }
        IWMPCdrom Item(int lIndex);
    }
}
