// Stand-in for the Windows Media Player library (see Interfaces.cs). The library is the media
// files under the user's music, video and picture folders, or under the one folder that the
// environment variable DALTELIX_LIBRARY names; their attributes come from the files' tags through
// TagLibSharp (a picture's keywords are its HMEAlbumTitle). Items added or removed while the
// program runs, and ratings, are kept until it ends. The static playlists are the .m3u files in
// those folders, written back when they change; one auto playlist, music rated 4 or 5 stars,
// follows them. Queries hold conditions that all must match. The CD drives are the machine's
// optical drives.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace WMPLib
{
    internal class Media : IWMPMedia
    {
        private readonly Dictionary<string, string> MyInfo = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        private double MyDuration;

        private Media(string url)
        {
            MyInfo["SourceURL"] = url;
            MyInfo["Title"] = Path.GetFileNameWithoutExtension(url);
            MyInfo["MediaType"] = "other";
            MyInfo["UserRating"] = "0";
        }

        /// <summary>
        /// A media item for a file or URL; a file that TagLibSharp reads gets its tags, its
        /// duration and its media type (audio, video or photo).
        /// </summary>
        public static Media Create(string url)
        {
            Media m = new Media(url);
            if (!File.Exists(url))
            {
                return m;
            }
            m.MyInfo["FileSize"] = new FileInfo(url).Length.ToString();
            try
            {
                using (TagLib.File f = TagLib.File.Create(url))
                {
                    TagLib.Tag tag = f.Tag;
                    if (!string.IsNullOrEmpty(tag.Title)) m.MyInfo["Title"] = tag.Title;
                    m.MyInfo["Author"] = m.MyInfo["Artist"] = tag.JoinedPerformers ?? "";
                    m.MyInfo["WM/AlbumArtist"] = tag.JoinedAlbumArtists ?? "";
                    m.MyInfo["WM/AlbumTitle"] = tag.Album ?? "";
                    m.MyInfo["WM/Genre"] = tag.JoinedGenres ?? "";
                    m.MyInfo["WM/Year"] = tag.Year > 0 ? tag.Year.ToString() : "";
                    m.MyInfo["WM/TrackNumber"] = tag.Track > 0 ? tag.Track.ToString() : "";
                    m.MyDuration = f.Properties.Duration.TotalSeconds;
                    TagLib.MediaTypes types = f.Properties.MediaTypes;
                    m.MyInfo["MediaType"] = (types & TagLib.MediaTypes.Video) != 0 ? "video"
                        : (types & TagLib.MediaTypes.Audio) != 0 ? "audio"
                        : (types & TagLib.MediaTypes.Photo) != 0 ? "photo" : "other";
                    if (m.MyInfo["MediaType"] == "video") m.MyInfo["Actor"] = m.MyInfo["Artist"];
                    TagLib.Image.ImageTag image = tag as TagLib.Image.ImageTag;
                    if (image != null && image.Keywords != null) m.MyInfo["HMEAlbumTitle"] = string.Join("; ", image.Keywords);
                }
            }
            catch (Exception)
            {
                m.MyInfo["MediaType"] = "other";
            }
            return m;
        }

        public string name { get { return MyInfo["Title"]; } }
        public string sourceURL { get { return MyInfo["SourceURL"]; } }
        public double duration { get { return MyDuration; } }
        public string durationString
        {
            get { return TimeSpan.FromSeconds(Math.Floor(MyDuration)).ToString(MyDuration >= 3600 ? @"h\:mm\:ss" : @"mm\:ss"); }
        }

        /// <summary>
        /// An attribute's value; the effective rating is the user's (no play counts here to
        /// rate from).
        /// </summary>
        public string getItemInfo(string bstrItemName)
        {
            string val;
            if (string.Equals(bstrItemName, "UserEffectiveRating", StringComparison.OrdinalIgnoreCase)) bstrItemName = "UserRating";
            return MyInfo.TryGetValue(bstrItemName, out val) ? val : "";
        }

        public void setItemInfo(string bstrItemName, string bstrVal)
        {
            MyInfo[bstrItemName] = bstrVal;
        }
    }

    internal class Playlist : IWMPPlaylist
    {
        public readonly List<IWMPMedia> Items = new List<IWMPMedia>();
        private readonly string MyName;
        private readonly string MyPath;

        /// <summary>
        /// A playlist; one with a path is a static playlist file, saved back on every change.
        /// </summary>
        public Playlist(string name, string path)
        {
            MyName = name;
            MyPath = path;
        }

        /// <summary>
        /// Reads an .m3u file: one file or URL a line, relative to the file's folder; lines
        /// starting with # are comments.
        /// </summary>
        public static Playlist Load(string path, MediaLibrary library)
        {
            Playlist pl = new Playlist(Path.GetFileNameWithoutExtension(path), path);
            foreach (string line in File.ReadAllLines(path))
            {
                string entry = line.Trim();
                if (entry.Length == 0 || entry.StartsWith("#")) continue;
                if (!Uri.IsWellFormedUriString(entry, UriKind.Absolute))
                {
                    entry = Path.GetFullPath(Path.Combine(Path.GetDirectoryName(path), entry));
                }
                pl.Items.Add(library.Find(entry));
            }
            return pl;
        }

        private void Save()
        {
            if (MyPath == null) return;
            List<string> lines = new List<string> { "#EXTM3U" };
            foreach (IWMPMedia m in Items) lines.Add(m.sourceURL);
            File.WriteAllLines(MyPath, lines.ToArray());
        }

        public int count { get { return Items.Count; } }
        public string name { get { return MyName; } }
        public IWMPMedia this[int lIndex] { get { return Items[lIndex]; } }

        public string getItemInfo(string bstrName)
        {
            if (string.Equals(bstrName, "PlaylistType", StringComparison.OrdinalIgnoreCase))
            {
                return MyPath != null ? "Static" : "Auto";
            }
            return string.Equals(bstrName, "Name", StringComparison.OrdinalIgnoreCase) ? MyName : "";
        }

        public void appendItem(IWMPMedia pIWMPMedia)
        {
            Items.Add(pIWMPMedia);
            Save();
        }

        public void removeItem(IWMPMedia pIWMPMedia)
        {
            Items.Remove(pIWMPMedia);
            Save();
        }

        public void moveItem(int lIndexOld, int lIndexNew)
        {
            IWMPMedia m = Items[lIndexOld];
            Items.RemoveAt(lIndexOld);
            Items.Insert(lIndexNew, m);
            Save();
        }

        public void clear()
        {
            Items.Clear();
            Save();
        }
    }

    internal class ItemArray<T> : IWMPPlaylistArray, IWMPStringCollection, IWMPCdromCollection
    {
        private readonly List<T> MyItems;

        public ItemArray(List<T> items)
        {
            MyItems = items;
        }

        public int count { get { return MyItems.Count; } }
        IWMPPlaylist IWMPPlaylistArray.Item(int lIndex) { return (IWMPPlaylist)MyItems[lIndex]; }
        string IWMPStringCollection.Item(int lIndex) { return (string)(object)MyItems[lIndex]; }
        IWMPCdrom IWMPCdromCollection.Item(int lIndex) { return (IWMPCdrom)MyItems[lIndex]; }
    }

    internal class Cdrom : IWMPCdrom
    {
        private readonly DriveInfo MyDrive;
        private readonly MediaLibrary MyLibrary;

        public Cdrom(DriveInfo drive, MediaLibrary library)
        {
            MyDrive = drive;
            MyLibrary = library;
        }

        public string driveSpecifier { get { return MyDrive.Name; } }

        public void eject()
        {
            System.Diagnostics.Process.Start("eject", "\"" + MyDrive.Name + "\"");
        }

        /// <summary>
        /// The media files on the disc; none while the drive is empty.
        /// </summary>
        public IWMPPlaylist Playlist
        {
            get
            {
                Playlist pl = new Playlist(MyDrive.Name, null);
                if (MyDrive.IsReady) pl.Items.AddRange(MyLibrary.Scan(MyDrive.RootDirectory.FullName, null));
                return pl;
            }
        }
    }

    internal class Query : IWMPQuery
    {
        public readonly List<KeyValuePair<string, string>> Conditions = new List<KeyValuePair<string, string>>();

        /// <summary>
        /// The one operator the program uses, Equals (case aside).
        /// </summary>
        public void addCondition(string bstrAttribute, string bstrOperator, string bstrValue)
        {
            if (bstrOperator != "Equals") throw new ArgumentException(bstrOperator);
            Conditions.Add(new KeyValuePair<string, string>(bstrAttribute, bstrValue));
        }

        public bool Matches(IWMPMedia m)
        {
            return Conditions.TrueForAll(c => string.Equals(m.getItemInfo(c.Key), c.Value, StringComparison.OrdinalIgnoreCase));
        }
    }

    internal class MediaLibrary : IWMPMediaCollection2, IWMPPlaylistCollection
    {
        private List<IWMPMedia> MyMedia;
        private List<IWMPPlaylist> MyPlaylists;

        public static string[] Folders()
        {
            string folder = Environment.GetEnvironmentVariable("DALTELIX_LIBRARY");
            if (!string.IsNullOrEmpty(folder)) return new string[] { folder };
            return new string[]
            {
                Environment.GetFolderPath(Environment.SpecialFolder.MyMusic),
                Environment.GetFolderPath(Environment.SpecialFolder.MyVideos),
                Environment.GetFolderPath(Environment.SpecialFolder.MyPictures),
            };
        }

        /// <summary>
        /// The media files under a folder (those TagLibSharp reads as audio, video or photo),
        /// and its playlist files into playlists when a list is given.
        /// </summary>
        public List<IWMPMedia> Scan(string folder, List<string> playlists)
        {
            List<IWMPMedia> found = new List<IWMPMedia>();
            if (string.IsNullOrEmpty(folder) || !Directory.Exists(folder)) return found;
            string[] files;
            try
            {
                files = Directory.GetFiles(folder, "*", SearchOption.AllDirectories);
            }
            catch (Exception)
            {
                return found;
            }
            Array.Sort(files, StringComparer.Ordinal);
            foreach (string file in files)
            {
                if (string.Equals(Path.GetExtension(file), ".m3u", StringComparison.OrdinalIgnoreCase))
                {
                    if (playlists != null) playlists.Add(file);
                    continue;
                }
                Media m = Media.Create(file);
                if (m.getItemInfo("MediaType") != "other") found.Add(m);
            }
            return found;
        }

        private void Load()
        {
            if (MyMedia != null) return;
            MyMedia = new List<IWMPMedia>();
            List<string> playlists = new List<string>();
            foreach (string folder in Folders())
            {
                MyMedia.AddRange(Scan(folder, playlists));
            }
            MyPlaylists = new List<IWMPPlaylist>();
            foreach (string path in playlists)
            {
                MyPlaylists.Add(WMPLib.Playlist.Load(path, this));
            }
        }

        /// <summary>
        /// The library's item for a file or URL, or a new item where the library has none.
        /// </summary>
        public IWMPMedia Find(string url)
        {
            Load();
            foreach (IWMPMedia m in MyMedia)
            {
                if (m.sourceURL == url) return m;
            }
            return Media.Create(url);
        }

        public IWMPPlaylist getAll()
        {
            Load();
            Playlist pl = new Playlist("All Media", null);
            pl.Items.AddRange(MyMedia);
            return pl;
        }

        public IWMPPlaylist getByAttribute(string bstrAttribute, string bstrValue)
        {
            Load();
            Playlist pl = new Playlist(bstrValue, null);
            foreach (IWMPMedia m in MyMedia)
            {
                if (string.Equals(m.getItemInfo(bstrAttribute), bstrValue, StringComparison.OrdinalIgnoreCase)) pl.Items.Add(m);
            }
            return pl;
        }

        public IWMPStringCollection getAttributeStringCollection(string bstrAttribute, string bstrMediaType)
        {
            Load();
            SortedSet<string> values = new SortedSet<string>(StringComparer.Ordinal);
            foreach (IWMPMedia m in MyMedia)
            {
                if (m.getItemInfo("MediaType") == bstrMediaType) values.Add(m.getItemInfo(bstrAttribute));
            }
            return new ItemArray<string>(new List<string>(values));
        }

        public IWMPMedia add(string bstrURL)
        {
            IWMPMedia m = Find(bstrURL);
            if (!MyMedia.Contains(m)) MyMedia.Add(m);
            return m;
        }

        /// <summary>
        /// Takes the item out of the library; its file stays (the program deletes no files).
        /// </summary>
        public void remove(IWMPMedia pItem, bool varfDeleteFile)
        {
            Load();
            MyMedia.Remove(pItem);
        }

        public IWMPQuery createQuery()
        {
            return new Query();
        }

        /// <summary>
        /// The items of the media type that match the query, in library order or sorted by an
        /// attribute.
        /// </summary>
        public IWMPPlaylist getPlaylistByQuery(IWMPQuery pQuery, string bstrMediaType, string bstrSortAttribute, bool fSortAscending)
        {
            Load();
            IEnumerable<IWMPMedia> found = MyMedia.Where(m => m.getItemInfo("MediaType") == bstrMediaType && ((Query)pQuery).Matches(m));
            if (!string.IsNullOrEmpty(bstrSortAttribute))
            {
                found = fSortAscending ? found.OrderBy(m => m.getItemInfo(bstrSortAttribute), StringComparer.OrdinalIgnoreCase)
                    : found.OrderByDescending(m => m.getItemInfo(bstrSortAttribute), StringComparer.OrdinalIgnoreCase);
            }
            Playlist pl = new Playlist(bstrMediaType, null);
            pl.Items.AddRange(found);
            return pl;
        }

        /// <summary>
        /// The distinct values of an attribute (case aside) over the items that match the query,
        /// sorted by that attribute.
        /// </summary>
        public IWMPStringCollection getStringCollectionByQuery(string bstrAttribute, IWMPQuery pQuery, string bstrMediaType, string bstrSortAttribute, bool fSortAscending)
        {
            Playlist pl = (Playlist)getPlaylistByQuery(pQuery, bstrMediaType, bstrSortAttribute, fSortAscending);
            List<string> values = pl.Items.Select(m => m.getItemInfo(bstrAttribute)).Distinct(StringComparer.OrdinalIgnoreCase).ToList();
            return new ItemArray<string>(values);
        }

        /// <summary>
        /// The static playlists, then the auto playlist as it stands now.
        /// </summary>
        IWMPPlaylistArray IWMPPlaylistCollection.getAll()
        {
            Load();
            Playlist rated = new Playlist("Music rated at 4 or 5 stars", null);
            rated.Items.AddRange(MyMedia.Where(m => m.getItemInfo("MediaType") == "audio" && int.TryParse(m.getItemInfo("UserRating"), out int r) && r >= 63));
            return new ItemArray<IWMPPlaylist>(new List<IWMPPlaylist>(MyPlaylists) { rated });
        }

        public IWMPPlaylistArray getByName(string bstrName)
        {
            Load();
            return new ItemArray<IWMPPlaylist>(MyPlaylists.FindAll(p => p.name == bstrName));
        }

        public IWMPCdromCollection Cdroms()
        {
            List<IWMPCdrom> drives = new List<IWMPCdrom>();
            foreach (DriveInfo d in DriveInfo.GetDrives())
            {
                if (d.DriveType == DriveType.CDRom) drives.Add(new Cdrom(d, this));
            }
            return new ItemArray<IWMPCdrom>(drives);
        }
    }
}
