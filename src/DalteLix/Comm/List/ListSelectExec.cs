/*
 * Answers list-navigation requests from a connected client by turning a decoded path of integer
 * indices into one page of a menu, library query, playlist, disc or folder listing, or into a
 * player action. Call decodes the request and hands the path to SelectExecute, which tests the
 * path's length and leading values against its branches in order. Deeper levels go to the
 * Create…Operations helpers, each of which treats the first prefix_count elements as the list's
 * identity and the next elements as item index, chosen option and chosen target. After an action
 * such as play, add, rate or remove, the helpers shorten the path with ArrayHelper.TruncateArray
 * and call SelectExecute again, so the reply is the list the user returns to. PluginCommandHandler
 * keeps the connection state: the first connect copies the configuration and its page size, which
 * later requests read.
 */
using System;

using BlueLink;

using DalteLix.Action;
using DalteLix.Disk;
using DalteLix.Media;
using DalteLix.Message.Mobile;
using DalteLix.Message.Server;
using DalteLix.Utils;

using WMPLib;

namespace DalteLix.Comm.List
{
  /// <summary>
  /// Executor that serves one list request per Call. Between requests it keeps only the page size,
  /// the cloned configuration and the active flag, all set by PluginCommandHandler; everything else
  /// is rebuilt from the path on each request.
  /// </summary>
  public class ListSelectExec : Executor
  {
    /// <summary>
    /// Service passed to the constructor; used here for the media controller and for the action
    /// manager in the two Actions branches.
    /// </summary>
    UrWmpService MyUrWmpService;
    /// <summary>
    /// Taken from the service once in the constructor and used for every library, playlist, rating,
    /// playback and add call in this class.
    /// </summary>
    MediaController MyMediaController;
    /// <summary>
    /// True between a connect and the following disconnect. Only a connect seen while this is false
    /// copies the configuration, so a repeated connect keeps the first state.
    /// </summary>
    bool MyActive = false;
    /// <summary>
    /// Configuration copy from the first connect. It stays null until then, and the Mouse branch
    /// skips reading key state while it is null. Disconnect does not clear it.
    /// </summary>
    DalteLix.Config.ConfigState MyConfigState = null;
    /// <summary>
    /// Lock object for PluginCommandHandler, so the test of MyActive and the updates that follow
    /// happen as one step.
    /// </summary>
    object MyStateLock = new object();
    /// <summary>
    /// Entries per page. Starts at 20 and is replaced by the configured value on connect. Call
    /// copies it once per request, and the paging code divides by it, so it must be positive: a
    /// value of zero would throw DivideByZeroException.
    /// </summary>
    public int PageSize = 20;

    /// <summary>
    /// Label put in place of every null or empty entry before a list is encoded, so the client gets
    /// a visible row for each position it can select.
    /// </summary>
    string NA = "NA";

    /// <summary>
    /// Passed to MouseState.Encode by the Mouse branch; it holds the top-menu index of Actions.
    /// </summary>
    public static int[] ACTIONOPTS = { MENU.ACTION };

    /// <summary>
    /// Positions in the auto-playlist item menu built in CreateAutoPlayListOperations, from Load
    /// Playlist at 0 to Details at 5. The client sends back the chosen position, so each constant
    /// must equal its entry's index in that menu_strings array; LENGTH is the entry count.
    /// </summary>
    abstract class AUTOPLAYLISTOPTION
    {
      public const int LOADLIST = 0;
      public const int PLAY = 1;
      public const int ADDTO = 2;
      public const int ADDALLTO = 3;
      public const int RATE = 4;
      public const int INFO = 5;
      public const int LENGTH = 6;
    }

    /// <summary>
    /// Positions in the static-playlist item menu of CreateStaticPlayListOperations, from Load
    /// Playlist at 0 to Details at 8. It adds Move, Remove and Remove All to the auto list, which
    /// shifts Rate and Details.
    /// </summary>
    abstract class STATICPLAYLISTOPTION
    {
      public const int LOADLIST = 0;
      public const int PLAY = 1;
      public const int ADDTO = 2;
      public const int ADDALLTO = 3;
      public const int MOVE = 4;
      public const int RATE = 5;
      public const int REMOVE = 6;
      public const int REMOVEALL = 7;
      public const int INFO = 8;
      public const int LENGTH = 9;
    }

    /// <summary>
    /// Positions in the library item menu of CreateItemOperations, from Play File at 0 to Details
    /// at 6. Reordering that menu means changing these values too.
    /// </summary>
    abstract class ITEMOPTION
    {
      public const int PLAY = 0;
      public const int PLAYALL = 1;
      public const int ADDTO = 2;
      public const int ADDALLTO = 3;
      public const int RATE = 4;
      public const int DELETE = 5;
      public const int INFO = 6;
      public const int LENGTH = 7;
    }

    /// <summary>
    /// Positions in the per-drive menu of CreateCdromOperations: Eject, Play Disc, Browse.
    /// </summary>
    abstract class DISCOPTION
    {
      public const int EJECT = 0;
      public const int PLAY = 1;
      public const int BROWSE = 2;
      public const int LENGTH = 3;
    }

    /// <summary>
    /// Positions in the file menu built by CreateBrowseNativeOperations, from Open File at 0 to Add
    /// All To at 4.
    /// </summary>
    abstract class BROWSENATIVEOPTION
    {
      public const int OPEN = 0;
      public const int PLAY = 1;
      public const int PLAYALL = 2;
      public const int ADDTO = 3;
      public const int ADDALLTO = 4;
      public const int LENGTH = 5;
    }

    /// <summary>
    /// Positions in the menu of CreateBrowseAlternateOperations, which lists the same five entries
    /// in the same order.
    /// </summary>
    abstract class BROWSEADDITIONALOPTION
    {
      public const int OPEN = 0;
      public const int PLAY = 1;
      public const int PLAYALL = 2;
      public const int ADDTO = 3;
      public const int ADDALLTO = 4;
      public const int LENGTH = 5;
    }

    /// <summary>
    /// The one entry of the menu built by CreateFileOperations for files that are not media.
    /// </summary>
    abstract class FILEOPTION
    {
      public const int OPEN = 0;
      public const int LENGTH = 1;
    }

    /// <summary>
    /// Positions in the Now Playing item menu. It has no Load Playlist entry, so Play File is at 0
    /// and every later value is one lower than in the static-playlist menu.
    /// </summary>
    abstract class NOWPLAYINGOPTION
    {
      public const int PLAY = 0;
      public const int ADDTO = 1;
      public const int ADDALLTO = 2;
      public const int MOVE = 3;
      public const int RATE = 4;
      public const int REMOVE = 5;
      public const int REMOVEALL = 6;
      public const int INFO = 7;
      public const int LENGTH = 8;
    }

    abstract class WINDOWOPTION
    {
      public const int SELECT = 2;
      public const int RESTORE = 4;
      public const int MINIMIZE = 3;
      public const int MAXIMIZE = 2;
      public const int CLOSE = 5;
      public const int LENGTH = 6;
    }

    /// <summary>
    /// Positions in the top menu built when the path is null: Now Playing 0, Library 1, Options 2,
    /// Mouse 3, Actions 4, Disconnect 5. SelectExecute compares options[0] with these values.
    /// </summary>
    abstract class MENU
    {
      public const int NOWPLAYING = 0;
      public const int LIBRARY = 1;
      public const int OPTIONS = 2;
      public const int MOUSE = 3;
      public const int ACTION = 4;
      public const int DISCONNECT = 5;

      public const int LENGTH = 6;
    }

    /// <summary>
    /// Keeps the service and caches its media controller; the cached reference is used for the life
    /// of the executor.
    /// </summary>
    public ListSelectExec(UrWmpService bsvr)
    {
      MyUrWmpService = bsvr;
      MyMediaController = MyUrWmpService.GetMediaController();
    }

    /// <summary>
    /// Tracks connection changes for this executor; CommandUpdate is accepted and does nothing.
    /// </summary>
    public override void PluginCommandHandler(object o, DalteLix.Event.Plugin.PluginCommandEventArgs ea)
    {
      switch (ea.CommandType)
      {
        case DalteLix.Event.Plugin.PluginCommandType.CommandConnected:
          // Holding the lock makes the check of MyActive and the configuration copy one step, so
          // two connects that arrive together clone and set the page size at most once.
          lock (MyStateLock)
          {
            if (!MyActive)
            {
              // Only this first connect takes the page size; a later connect while still active
              // leaves PageSize and MyConfigState as they are.
              MyConfigState = ea.State.Clone();
              PageSize = MyConfigState.PageSize;
              MyActive = true;
            }
          }
          break;

        case DalteLix.Event.Plugin.PluginCommandType.CommandDisconnected:
          lock (MyStateLock)
          {
            if (MyActive)
            {
              // Only the flag is cleared. MyConfigState and PageSize keep their last values, so
              // requests after a disconnect still page with them until the next connect replaces
              // them.
              MyActive = false;
            }
          }
          break;

        case DalteLix.Event.Plugin.PluginCommandType.CommandUpdate:
          break;
      }
    }

    /// <summary>
    /// Entry point for one request. The reply is always produced before returning, since
    /// async_respond is cleared first. If the request does not decode, false is returned and the
    /// output arguments other than async_respond are left as they came in.
    /// </summary>
    public override bool Call(int[][] ints_in, String[][] strs_in, Byte[][][] bytes_in, ref int cmd_out, ref int[][] ints_out, ref String[][] strs_out, ref Byte[][][] bytes_out, ref Boolean async_respond)
    {
      async_respond = false;

      int offset = 0;
      // Copied once, so a connect that changes PageSize during this request does not change the
      // page size used by it or by its recursive calls.
      int page_size = PageSize;
      int[] options = null;
      int jump = 0;

      // Decode fills offset, jump and options from the three input arrays. If it leaves options
      // null, SelectExecute answers with the top menu.
      if (!ListSelect.Decode(ints_in, strs_in, bytes_in, ref offset, ref jump, ref options))
      {
        return false;
      }

      // The decoded jump goes into SelectExecute's jump parameter, and PageSize goes into
      // page_size. Inside SelectExecute, jump is never used for paging: it is only echoed back
      // through ListOption.Encode and passed on through recursive calls.
      return SelectExecute(ref cmd_out, ref ints_out, ref strs_out, ref bytes_out, ref async_respond,
        offset, jump, options, page_size);
    }

    /// <summary>
    /// Routes a path to its page or action. options holds one index per menu level: options[0]
    /// picks a top-menu entry and each further element picks within the list that the earlier
    /// elements opened. Branches are tested in order and the first match returns. A branch whose
    /// paging call fails falls through to the later tests, and a path that no branch accepts ends
    /// in false. offset is the first entry wanted; it is passed by reference to the pagers, so the
    /// value sent back is the one they leave.
    /// </summary>
    public bool SelectExecute(ref int cmd_out, ref int[][] ints_out, ref String[][] strs_out, ref Byte[][][] bytes_out, ref Boolean async_respond,
                              int offset, int jump, int[] options, int page_size)
    {
      // No path means the top menu. The six labels follow the MENU constants, so moving an entry
      // here means renumbering MENU as well.
      if (options == null)
      {
        String title = "Menu";

        String[] strings = {
          "Now Playing",
          "Library",
          "Options",
          "Mouse",
          "Actions",
          "Disconnect"
          };

        int[] opts = { 0, 0, 0, 0, 0, 0 };

        int last_offset = 0;
        int total_count = 0;
        String[] last_string = null;
        int[] last_opts = null;

        // CreateStringsPage cuts the page starting at offset out of the full arrays and reports
        // the page's slice, its last offset and the full count. Six entries fit on one page of the
        // default size 20.
        if (MediaController.CreateStringsPage(strings, opts, ref offset, page_size,
          ref last_offset, ref total_count, ref last_string, ref last_opts))
        {
          return ListOption.Encode(ref cmd_out, ref ints_out, ref strs_out, ref bytes_out,
            offset, page_size, last_offset, total_count, jump, options, last_opts, title, last_string);
        }
        // Reached only when paging the top menu fails.
        return false;
      }

      // Disconnect ends the session with an AdminBreak reply carrying the user cause instead of a
      // list.
      if (options.Length == 1 && options[0] == MENU.DISCONNECT)
      {
        // DISCONNECT
        return AdminBreak.Encode(ref cmd_out, ref ints_out, ref strs_out, ref bytes_out, ADMINBREAK.CAUSE.USER);
      }

      // Player options list. The labels come from the controller and every entry is typed GROUP.
      // When the controller returns null or no entries, opts stays null and that pair goes to the
      // pager as it is.
      if (options.Length == 1 && options[0] == MENU.OPTIONS)
      {
        String title = "Options";

        String[] strings = MyMediaController.GetPlayerOptions();

        int[] opts = null;
        if (strings != null && strings.Length > 0)
        {
          opts = new int[strings.Length];
          for (int i = 0; i < strings.Length; i++)
          {
            opts[i] = LISTOPTION.ITEMTYPE.GROUP;
          }
        }

        int last_offset = 0;
        int total_count = 0;
        String[] last_string = null;
        int[] last_opts = null;

        // If paging fails, no later branch accepts a one-element path starting with OPTIONS, so
        // the method ends with false.
        if (MediaController.CreateStringsPage(strings, opts, ref offset, page_size,
          ref last_offset, ref total_count, ref last_string, ref last_opts))
        {
          return ListOption.Encode(ref cmd_out, ref ints_out, ref strs_out, ref bytes_out,
            offset, page_size, last_offset, total_count, jump, options, last_opts, title, last_string);
        }
      }

      // Second level under Options, where options[1] is the option picked. The option is toggled,
      // then the path is cut back to the Options list and that list is rebuilt so the client sees
      // the new state.
      if (options.Length == 2 && options[0] == MENU.OPTIONS &&
        options[1] >= 0)
      {
        // TOGGLE PLAYER OPTION

        int option = options[1];
        MyMediaController.TogglePlayerOption(option);

        int[] options2 = null;

        // Reopens the page that holds the toggled entry. With page_size 20 and options {2, 23}, 23
        // / 20 * 20 gives 20, the start of the second page; integer division does the rounding
        // down.
        int parent_offset = (options[options.Length-1]/page_size)*page_size;

        // TruncateArray copies all but the last element into options2, so the recursive call lands
        // in the one-element Options branch above.
        if (ArrayHelper.TruncateArray(ref options2, options, 1))
        {
          return SelectExecute(ref cmd_out, ref ints_out, ref strs_out, ref bytes_out, ref async_respond,
            parent_offset, jump, options2, page_size);
        }
      }

      // Actions list. The action manager pages its own names and adjusts offset, last_offset and
      // total_count itself, so no CreateStringsPage call is needed.
      if (options.Length == 1 && options[0] == MENU.ACTION)
      {
        String title = "Actions";
        int last_offset = 0;
        int total_count = 0;
        String[] actions = null;

        actions = MyUrWmpService.GetActionManager().CreateActionsPage(ref offset , page_size, 
          ref last_offset, ref total_count);

        int[] opts = null;
        // If the manager returns null, both names and types go out null and the client gets an
        // empty page.
        if (actions != null)
        {
          opts = new int[actions.Length];
          for (int i = 0; i < actions.Length; i++)
          {
            // Blank action names become NA; each row is typed ACTION.
            if (String.IsNullOrEmpty(actions[i])) actions[i] = NA;
            opts[i] = LISTOPTION.ITEMTYPE.ACTION;
          }
        }

        return ListOption.Encode(ref cmd_out, ref ints_out, ref strs_out, ref bytes_out,
          offset, page_size, last_offset, total_count, jump, options, opts, title, actions);
      }

      // Second level under Actions, where options[1] is the action's position in the full list.
      // Execute runs it and true is returned without encoding, so cmd_out and the other outputs
      // keep what they held on entry.
      if (options.Length == 2 && options[0] == MENU.ACTION &&
        options[1] >= 0)
      {
        // INVOKE ACTION
        int action = options[1];
        MyUrWmpService.GetActionManager().Execute(action);

        return true;
      }

      // Mouse sends key configuration rather than a list. Before the first connect MyConfigState
      // is null and all five arrays reach MouseState.Encode as null.
      if (options.Length == 1 && options[0] == MENU.MOUSE)
      {
        bool[] key_active = null;
        bool[] key_click = null;
        bool[] key_auto_click = null;
        int[] key_sample_length = null;
        String[] key_name = null;

        if (MyConfigState != null)
        {
          MyConfigState.GetKeyStateInfo(ref key_active, ref key_click, ref key_auto_click,
            ref key_sample_length, ref key_name);
        }

        // The action options and popup mode are the same on every call.
        return MouseState.Encode(ref cmd_out, ref ints_out, ref strs_out, ref bytes_out,
          key_active, key_click, key_auto_click,
          key_sample_length, key_name, ACTIONOPTS, MOUSESTATE.MODE.POPUP);
      }

      // Library submenu. The label order defines options[1] for every library branch below: 0
      // Music, 1 Picture, 2 Video, 3 Playlists, 4 DVD/CD, 5 Computer.
      if (options.Length == 1 && options[0] == MENU.LIBRARY)
      {
        String title = "Library";

        String[] strings = {
          "Music",
          "Picture",
          "Video",
          "Playlists",
          "DVD/CD",
          "Computer",
          };

        int[] opts = { 0, 0, 0, 0, 0, 0 };

        int last_offset = 0;
        int total_count = 0;
        String[] last_string = null;
        int[] last_opts = null;

        // A paging failure here leaves no later match for a one-element Library path, so the
        // result is false.
        if (MediaController.CreateStringsPage(strings, opts, ref offset, page_size,
          ref last_offset, ref total_count, ref last_string, ref last_opts))
        {
          return ListOption.Encode(ref cmd_out, ref ints_out, ref strs_out, ref bytes_out,
            offset, page_size, last_offset, total_count, jump, options, last_opts, title, last_string);
        }
      }

      // Music submenu. Its positions become options[2]: 0 All Songs, 1 Artists, 2 Albums, 3 Genre,
      // 4 Rating.
      if (options.Length == 2 && options[0] == MENU.LIBRARY && options[1] == 0)
      {
        String title = "Music";

        String[] strings = {
          "All Songs",
          "Artists",
          "Albums",
          "Genre",
          "Rating"
          };

        int[] opts = { 0, 0, 0, 0, 0 };

        int last_offset = 0;
        int total_count = 0;
        String[] last_string = null;
        int[] last_opts = null;

        if (MediaController.CreateStringsPage(strings, opts, ref offset, page_size,
          ref last_offset, ref total_count, ref last_string, ref last_opts))
        {
          return ListOption.Encode(ref cmd_out, ref ints_out, ref strs_out, ref bytes_out,
            offset, page_size, last_offset, total_count, jump, options, last_opts, title, last_string);
        }
      }

      // All Songs puts every audio item in one playlist. Accepting three or more elements lets
      // this branch serve the song list and, through CreateItemOperations with prefix_count 3, the
      // item menu, the chosen option and its target.
      if (options.Length >= 3 && options[0] == MENU.LIBRARY && options[1] == 0 &&
        options[2] == 0)
      {
        String pl_title = "All Songs";
        String[] pl_names = null;
        // No attribute filter is given, so the playlist covers all audio; pl_names is not read
        // here and the title stays fixed.
        IWMPPlaylist pl = MyMediaController.CreatePlayList("audio", null, null, ref pl_names);
        int prefix_count = 3;

        return CreateItemOperations(ref cmd_out, ref ints_out, ref strs_out, ref bytes_out, ref async_respond,
          ref offset, ref jump, ref options, page_size, prefix_count, pl, pl_title);
      }

      // Artists list: one page of distinct Artist values from audio items. The page returned
      // replaces artists, which also went in as the ref values argument.
      if (options.Length == 3 && options[0] == MENU.LIBRARY && options[1] == 0 && options[2] == 1)
      {
        // GET ARTISTS
        String title = "Artists";
        int last_offset = 0;
        int total_count = 0; 
        String[] artists = null;

        artists = MyMediaController.CreateAttributePage("audio", "Artist", null, null, ref artists, 
          ref offset, page_size, ref last_offset, ref total_count);

        int[] opts = null;
        if (artists != null)
        {
          opts = new int[artists.Length];
          for (int i = 0; i < artists.Length; i++)
          {
            // Null and empty values both end up as NA, so an artist with no name still has a row
            // the client can open.
            if (artists[i] == null) artists[i] = String.Empty;
            if (artists[i].Length == 0) artists[i] = NA;
            opts[i] = LISTOPTION.ITEMTYPE.GROUP;
          }
        }

        return ListOption.Encode(ref cmd_out, ref ints_out, ref strs_out, ref bytes_out,
          offset, page_size, last_offset, total_count, jump, options, opts, title, artists);
      }

      // Albums of one artist, where options[3] is the artist's position. Row 0 of this list is an
      // All Albums entry that is not in the library, so the library's albums sit one row lower and
      // the paging values are translated between the two numberings.
      if (options.Length == 4 && options[0] == MENU.LIBRARY && options[1] == 0 && options[2] == 1 && options[3] >= 0)
      {
        // GET ARTIST ALBUMS
        String title = "";
        int last_offset = 0;
        int total_count = 0;
        String[] albums = null;
        String[] values = null;

        // attributes and query_operator are parallel arrays: the Artist attribute is filtered by
        // the value at position options[3].
        String[] attributes = { "Artist" };
        int[] query_operator = { options[3] };
        int _first_offset = 0;
        int _page_size = page_size;
        int _last_offset = 0;
        int _total_count = 0;

        // Past the first page, the library offset is one less than the client offset because All
        // Albums takes client row 0. With page_size 20, client offset 20 asks the library from 19.
        if (offset > 0)
        {
          _first_offset = offset - 1;
        }
        // The first page asks for one album fewer, so All Albums plus the albums still make
        // page_size rows: 1 + 19 = 20.
        if (offset == 0)
        {
          _page_size = page_size - 1;
        }

        // values receives the matched filter values; its first entry names the artist and becomes
        // the title when present.
        albums = MyMediaController.CreateAttributePage("audio", "WM/AlbumTitle", attributes, query_operator, ref values,
          ref _first_offset, _page_size, ref _last_offset, ref _total_count);

        if(values != null && values.Length > 0 && values[0] != null) 
          title = values[0];

        // All Albums counts as one more row in the total.
        total_count = _total_count + 1;
        
        // A returned first offset of zero means the first page: offset is reported as 0,
        // last_offset moves up by one to cover All Albums, and All Albums is put in front. With 19
        // albums returned, the client gets 20 rows.
        if (_first_offset == 0)
        {
          // NORMAL PAGE
          offset = 0;
          last_offset = _last_offset + 1;

          if (albums != null)
          {
            String[] _albums = new String[albums.Length + 1];
            _albums[0] = "All Albums";
            for (int i = 0; i < albums.Length; i++)
            {
              _albums[i + 1] = albums[i];
            }
            albums = _albums;
          }
          else
          {
            // With no albums the page still holds All Albums, so the artist can be opened as a
            // whole.
            albums = new String[] { "All Albums" };
          }
        }
        else
        {
          // OFFSET
          offset = _first_offset+1;
          // Later pages go back to client numbering by adding one to the library offset, so
          // library 19 is reported as client 20; last_offset is passed on as returned.
          last_offset = _last_offset;
        }

        int[] opts = null;
        if (albums != null)
        {
          // Each album row is typed GROUP, so the client opens it as a list of songs rather than
          // playing it.
          opts = new int[albums.Length];
          for (int i = 0; i < albums.Length; i++)
          {
            if (albums[i] == null) albums[i] = String.Empty;
            if (albums[i].Length == 0) albums[i] = NA;
            opts[i] = LISTOPTION.ITEMTYPE.GROUP;
          }
        }

        return ListOption.Encode(ref cmd_out, ref ints_out, ref strs_out, ref bytes_out,
          offset, page_size, last_offset, total_count, jump, options, opts, title, albums);
      }

      // Artist row 0, All Albums: every audio item of that artist. prefix_count 5 covers menu,
      // library, music, artist and the row, so element 5 onward is the item index and its choices.
      if (options.Length >= 5 && options[0] == MENU.LIBRARY && options[1] == 0 && options[2] == 1 && options[3] >= 0 &&
        options[4] == 0)
      {
        // PLAY ARTIST ALBUM
        String pl_title = "All Albums";
        String[] pl_names = null;
        String[] attributes = { "Artist" };
        int[] query_operator = { options[3] };
        IWMPPlaylist pl = MyMediaController.CreatePlayList("audio", attributes, query_operator, ref pl_names);
        // The last name returned, when present, replaces the default title.
        if (pl_names != null && pl_names.Length > 0 && pl_names[pl_names.Length - 1] != null)
          pl_title = pl_names[pl_names.Length - 1];
        int prefix_count = 5;

        return CreateItemOperations(ref cmd_out, ref ints_out, ref strs_out, ref bytes_out, ref async_respond,
          ref offset, ref jump, ref options, page_size, prefix_count, pl, pl_title);
      }

      // Artist row k above 0: album k-1 of that artist, undoing the All Albums shift. With
      // options[4] = 3 the album at position 2 among the artist's albums is used.
      if (options.Length >= 5 && options[0] == MENU.LIBRARY && options[1] == 0 && options[2] == 1 && options[3] >= 0 &&
        options[4] > 0)
      {
        // PLAY ALBUM
        String pl_title = "";
        String[] pl_names = null;

        String[] attributes = { "Artist", "WM/AlbumTitle" };
        // The two filters are in the same order as attributes: the artist position from
        // options[3], then the album position options[4] - 1.
        int[] query_operator = { options[3], options[4] - 1 };
        IWMPPlaylist pl = MyMediaController.CreatePlayList("audio", attributes, query_operator, ref pl_names);
        if (pl_names != null && pl_names.Length > 0 && pl_names[pl_names.Length - 1] != null)
          pl_title = pl_names[pl_names.Length - 1];
        int prefix_count = 5;

        return CreateItemOperations(ref cmd_out, ref ints_out, ref strs_out, ref bytes_out, ref async_respond,
          ref offset, ref jump, ref options, page_size, prefix_count, pl, pl_title);
      }

      // All albums in the audio library. There is no filter and no All Albums row, so options[3]
      // is the album's position directly.
      if (options.Length == 3 && options[0] == MENU.LIBRARY && options[1] == 0 && options[2] == 2)
      {
        // GET ALBUMS
        String title = "Albums";
        int last_offset = 0;
        int total_count = 0;
        String[] albums = null;

        albums = MyMediaController.CreateAttributePage("audio", "WM/AlbumTitle", null, null, ref albums,
          ref offset, page_size, ref last_offset, ref total_count);

        int[] opts = null;
        if (albums != null)
        {
          // Album rows are GROUP so that selecting one opens the album's songs through the next
          // branch.
          opts = new int[albums.Length];
          for (int i = 0; i < albums.Length; i++)
          {
            if (albums[i] == null) albums[i] = String.Empty;
            if (albums[i].Length == 0) albums[i] = NA;
            opts[i] = LISTOPTION.ITEMTYPE.GROUP;
          }
        }

        return ListOption.Encode(ref cmd_out, ref ints_out, ref strs_out, ref bytes_out,
          offset, page_size, last_offset, total_count, jump, options, opts, title, albums);
      }

      // One album from the Albums list, with prefix_count 4, so element 4 is the song index and
      // elements after it are the item menu choices.
      if (options.Length >= 4 && options[0] == MENU.LIBRARY && options[1] == 0 && options[2] == 2 && options[3] >= 0)
      {
        // PLAY ALBUM
        String pl_title = "";
        cmd_out = 1200;
        String[] pl_names = null;

        String[] attributes = { "WM/AlbumTitle" };
        int[] query_operator = { options[3] };
        IWMPPlaylist pl = MyMediaController.CreatePlayList("audio", attributes, query_operator, ref pl_names);
        // The title is the last name returned, and stays empty when none comes back.
        if (pl_names != null && pl_names.Length > 0 && pl_names[pl_names.Length - 1] != null)
          pl_title = pl_names[pl_names.Length - 1];
        int prefix_count = 4;

        return CreateItemOperations(ref cmd_out, ref ints_out, ref strs_out, ref bytes_out, ref async_respond,
          ref offset, ref jump, ref options, page_size, prefix_count, pl, pl_title);
      }

      // Distinct genres of audio items, paged and cleaned like the Artists list.
      if (options.Length == 3 && options[0] == MENU.LIBRARY && options[1] == 0 && options[2] == 3)
      {
        // GET GENRES
        String title = "Genre";
        int last_offset = 0;
        int total_count = 0;
        String[] genres = null;

        genres = MyMediaController.CreateAttributePage("audio", "WM/Genre", null, null, ref genres,
          ref offset, page_size, ref last_offset, ref total_count);

        int[] opts = null;
        if (genres != null)
        {
          opts = new int[genres.Length];
          for (int i = 0; i < genres.Length; i++)
          {
            if (genres[i] == null) genres[i] = String.Empty;
            if (genres[i].Length == 0) genres[i] = NA;
            opts[i] = LISTOPTION.ITEMTYPE.GROUP;
          }
        }

        return ListOption.Encode(ref cmd_out, ref ints_out, ref strs_out, ref bytes_out,
          offset, page_size, last_offset, total_count, jump, options, opts, title, genres);
      }

      // Albums within one genre. The All Albums row, offset translation and page-size reduction
      // work as in the artist albums branch, with WM/Genre as the filter. With page_size 20,
      // client offset 40 asks the library from 39, while the first page returns 19 albums after
      // All Albums.
      if (options.Length == 4 && options[0] == MENU.LIBRARY && options[1] == 0 && options[2] == 3 && options[3] >= 0)
      {
        // GET GENRE ALBUMS
        String title = "";
        int last_offset = 0;
        int total_count = 0;
        String[] albums = null;
        String[] values = null;

        String[] attributes = { "WM/Genre" };
        int[] query_operator = { options[3] };
        int _first_offset = 0;
        int _page_size = page_size;
        int _last_offset = 0;
        int _total_count = 0;

        if (offset > 0)
        {
          _first_offset = offset - 1;
        }
        if (offset == 0)
        {
          _page_size = page_size - 1;
        }

        albums = MyMediaController.CreateAttributePage("audio", "WM/AlbumTitle", attributes, query_operator, ref values,
          ref _first_offset, _page_size, ref _last_offset, ref _total_count);

        // Unlike the artist branch, the title here is the last returned value.
        if (values != null && values.Length > 0 && values[values.Length - 1] != null)
          title = values[values.Length - 1];

        // All Albums counts as one more row in the total, as for artists.
        total_count = _total_count + 1;
        
        // First page: All Albums is put in front and last_offset moves up by one.
        if (_first_offset == 0)
        {
          // NORMAL PAGE
          offset = 0;
          last_offset = _last_offset + 1;

          if (albums != null)
          {
            String[] _albums = new String[albums.Length + 1];
            _albums[0] = "All Albums";
            for (int i = 0; i < albums.Length; i++)
            {
              _albums[i + 1] = albums[i];
            }
            albums = _albums;
          }
          else
          {
            albums = new String[] { "All Albums" };
          }
        }
        else
        {
          // OFFSET
          offset = _first_offset+1;
          // Later pages report the library offset plus one and pass last_offset on as returned.
          last_offset = _last_offset;
        }

        int[] opts = null;
        if (albums != null)
        {
          opts = new int[albums.Length];
          for (int i = 0; i < albums.Length; i++)
          {
            if (albums[i] == null) albums[i] = String.Empty;
            if (albums[i].Length == 0) albums[i] = NA;
            opts[i] = LISTOPTION.ITEMTYPE.GROUP;
          }
        }

        return ListOption.Encode(ref cmd_out, ref ints_out, ref strs_out, ref bytes_out,
          offset, page_size, last_offset, total_count, jump, options, opts, title, albums);
      }

      // Genre row 0, All Albums: every audio item in that genre, handled with prefix_count 5.
      if (options.Length >= 5 && options[0] == MENU.LIBRARY && options[1] == 0 && options[2] == 3 && options[3] >= 0 &&
        options[4] == 0)
      {
        // PLAY GENRE ALBUMS
        String pl_title = "All Albums";
        String[] pl_names = null;
        String[] attributes = { "WM/Genre" };
        int[] query_operator = { options[3] };
        IWMPPlaylist pl = MyMediaController.CreatePlayList("audio", attributes, query_operator, ref pl_names);
        if (pl_names != null && pl_names.Length > 0 && pl_names[pl_names.Length - 1] != null)
          pl_title = pl_names[pl_names.Length - 1];
        int prefix_count = 5;

        return CreateItemOperations(ref cmd_out, ref ints_out, ref strs_out, ref bytes_out, ref async_respond,
          ref offset, ref jump, ref options, page_size, prefix_count, pl, pl_title);
      }

      // Genre row k above 0: album k-1 within the genre. The title falls back to All Albums when
      // no name comes back.
      if (options.Length >= 5 && options[0] == MENU.LIBRARY && options[1] == 0 && options[2] == 3 && options[3] >= 0 &&
        options[4] > 0)
      {
        // PLAY ALBUM
        String pl_title = "All Albums";
        String[] pl_names = null;

        String[] attributes = { "WM/Genre", "WM/AlbumTitle" };
        int[] query_operator = { options[3], options[4] - 1 };
        IWMPPlaylist pl = MyMediaController.CreatePlayList("audio", attributes, query_operator, ref pl_names);
        if (pl_names != null && pl_names.Length > 0 && pl_names[pl_names.Length - 1] != null)
          pl_title = pl_names[pl_names.Length - 1];
        int prefix_count = 5;

        return CreateItemOperations(ref cmd_out, ref ints_out, ref strs_out, ref bytes_out, ref async_respond,
          ref offset, ref jump, ref options, page_size, prefix_count, pl, pl_title);
      }

      // Rating split for music, where options[3] is 0 for Auto and 1 for User.
      if (options.Length == 3 && options[0] == MENU.LIBRARY && options[1] == 0 && options[2] == 4)
      {
        // GET Ratings
        String title = "Ratings";
        String[] strings = {
          "Auto",
          "User"
          };

        int[] opts = { 0, 0 };

        int last_offset = 0;
        int total_count = 0;
        String[] last_string = null;
        int[] last_opts = null;

        if (MediaController.CreateStringsPage(strings, opts, ref offset, page_size,
          ref last_offset, ref total_count, ref last_string, ref last_opts))
        {
          return ListOption.Encode(ref cmd_out, ref ints_out, ref strs_out, ref bytes_out,
            offset, page_size, last_offset, total_count, jump, options, last_opts, title, last_string);
        }
      }

      // Auto ratings: six star levels whose positions, Unrated at 0 up to 5 Stars at 5, become
      // options[4].
      if (options.Length == 4 && options[0] == MENU.LIBRARY && options[1] == 0 && options[2] == 4 &&
        options[3] == 0)
      {
        // GET AUTO RATINGS
        String title = "Auto";
        String[] strings = {
          "Unrated",
          "1 Star",
          "2 Stars",
          "3 Stars",
          "4 Stars",
          "5 Stars"
          };

        int[] opts = { 0, 0, 0, 0, 0, 0 };

        int last_offset = 0;
        int total_count = 0;
        String[] last_string = null;
        int[] last_opts = null;

        if (MediaController.CreateStringsPage(strings, opts, ref offset, page_size,
          ref last_offset, ref total_count, ref last_string, ref last_opts))
        {
          return ListOption.Encode(ref cmd_out, ref ints_out, ref strs_out, ref bytes_out,
            offset, page_size, last_offset, total_count, jump, options, last_opts, title, last_string);
        }
      }

      // A star level from the Auto list. The playlist comes from GetPlayListByEffectiveRating with
      // the level options[4], and prefix_count 5 puts the item index at options[5].
      if (options.Length >= 5 && options[0] == MENU.LIBRARY && options[1] == 0 && options[2] == 4 &&
        options[3] == 0 && options[4] >= 0)
      {
        // OPEN AUTO RATING PLAYLIST
        String pl_title = "";
        String[] pl_names = {
          "Unrated",
          "1 Star",
          "2 Stars",
          "3 Stars",
          "4 Stars",
          "5 Stars"
          };
        // The title is set only for a level from 0 to 5; a higher level keeps the empty title but
        // is still passed to the controller.
        if(options[4] >= 0 && options[4] < pl_names.Length) 
          pl_title = pl_names[options[4]];
        IWMPPlaylist pl = MyMediaController.GetPlayListByEffectiveRating("audio", options[4]);
        int prefix_count = 5;

        return CreateItemOperations(ref cmd_out, ref ints_out, ref strs_out, ref bytes_out, ref async_respond,
          ref offset, ref jump, ref options, page_size, prefix_count, pl, pl_title);
      }

      // User ratings: the same six levels, whose playlists are built from the user-set rating in
      // the next branch.
      if (options.Length == 4 && options[0] == MENU.LIBRARY && options[1] == 0 && options[2] == 4 &&
        options[3] == 1)
      {
        // GET User RATINGS
        String title = "User";
        String[] strings = {
          "Unrated",
          "1 Star",
          "2 Stars",
          "3 Stars",
          "4 Stars",
          "5 Stars"
          };

        int[] opts = { 0, 0, 0, 0, 0, 0 };

        int last_offset = 0;
        int total_count = 0;
        String[] last_string = null;
        int[] last_opts = null;

        if (MediaController.CreateStringsPage(strings, opts, ref offset, page_size,
          ref last_offset, ref total_count, ref last_string, ref last_opts))
        {
          return ListOption.Encode(ref cmd_out, ref ints_out, ref strs_out, ref bytes_out,
            offset, page_size, last_offset, total_count, jump, options, last_opts, title, last_string);
        }
      }

      // Same as the Auto playlist branch, but the playlist comes from GetPlayListByUserRating.
      if (options.Length >= 5 && options[0] == MENU.LIBRARY && options[1] == 0 && options[2] == 4 &&
        options[3] == 1 && options[4] >= 0)
      {
        // OPEN USER RATING PLAYLIST
        String pl_title = "";
        String[] pl_names = {
          "Unrated",
          "1 Star",
          "2 Stars",
          "3 Stars",
          "4 Stars",
          "5 Stars"
          };
        // Levels above 5 keep the empty title.
        if (options[4] >= 0 && options[4] < pl_names.Length) 
          pl_title = pl_names[options[4]];
        IWMPPlaylist pl = MyMediaController.GetPlayListByUserRating("audio", options[4]);
        int prefix_count = 5;

        return CreateItemOperations(ref cmd_out, ref ints_out, ref strs_out, ref bytes_out, ref async_respond,
          ref offset, ref jump, ref options, page_size, prefix_count, pl, pl_title);
      }

      // Pictures submenu, where options[2] is 0 for all pictures and 1 for keywords.
      if (options.Length == 2 && options[0] == MENU.LIBRARY && options[1] == 1)
      {
        // GET PICTURE PLAYLISTS
        String title = "Pictures";
        String[] strings = {
          "All Pictures",
          "Keywords"
          };

        int[] opts = { 0, 0 };

        int last_offset = 0;
        int total_count = 0;
        String[] last_string = null;
        int[] last_opts = null;

        if (MediaController.CreateStringsPage(strings, opts, ref offset, page_size,
          ref last_offset, ref total_count, ref last_string, ref last_opts))
        {
          return ListOption.Encode(ref cmd_out, ref ints_out, ref strs_out, ref bytes_out,
            offset, page_size, last_offset, total_count, jump, options, last_opts, title, last_string);
        }
      }

      // All photo items as one playlist, handled by CreateItemOperations with prefix_count 3.
      if (options.Length >= 3 && options[0] == MENU.LIBRARY && options[1] == 1 &&
        options[2] == 0)
      {
        String pl_title = "All Pictures";
        String[] pl_names = null;
        IWMPPlaylist pl = MyMediaController.CreatePlayList("photo", null, null, ref pl_names);
        int prefix_count = 3;

        return CreateItemOperations(ref cmd_out, ref ints_out, ref strs_out, ref bytes_out, ref async_respond,
          ref offset, ref jump, ref options, page_size, prefix_count, pl, pl_title);
      }

      // Distinct values of the HMEAlbumTitle attribute of photos, listed under the Keywords title.
      if (options.Length == 3 && options[0] == MENU.LIBRARY && options[1] == 1 && options[2] == 1)
      {
        // GET PICTURE KEYWORDS
        String title = "Keywords";
        int last_offset = 0;
        int total_count = 0;
        String[] keywords = null;

        keywords = MyMediaController.CreateAttributePage("photo", "HMEAlbumTitle", null, null, ref keywords,
          ref offset, page_size, ref last_offset, ref total_count);

        int[] opts = null;
        if (keywords != null)
        {
          opts = new int[keywords.Length];
          for (int i = 0; i < keywords.Length; i++)
          {
            if (keywords[i] == null) keywords[i] = String.Empty;
            if (keywords[i].Length == 0) keywords[i] = NA;
            opts[i] = LISTOPTION.ITEMTYPE.GROUP;
          }
        }

        return ListOption.Encode(ref cmd_out, ref ints_out, ref strs_out, ref bytes_out,
          offset, page_size, last_offset, total_count, jump, options, opts, title, keywords);
      }

      // Photos whose HMEAlbumTitle matches the value at position options[3], with prefix_count 4.
      // The title becomes the last matched name when one is returned.
      if (options.Length >= 4 && options[0] == MENU.LIBRARY && options[1] == 1 && options[2] == 1 &&
        options[3] >= 0)
      {
        String pl_title = "Keywords";
        String[] pl_names = null;

        String[] attributes = { "HMEAlbumTitle" };
        int[] query_operator = { options[3] };
        IWMPPlaylist pl = MyMediaController.CreatePlayList("photo", attributes, query_operator, ref pl_names);

        if (pl_names != null && pl_names.Length > 0 && pl_names[pl_names.Length - 1] != null)
          pl_title = pl_names[pl_names.Length - 1];
        int prefix_count = 4;

        return CreateItemOperations(ref cmd_out, ref ints_out, ref strs_out, ref bytes_out, ref async_respond,
          ref offset, ref jump, ref options, page_size, prefix_count, pl, pl_title);
      }

      // Video submenu, where options[2] is 0 All Video, 1 Actors, 2 Genre, 3 Rating.
      if (options.Length == 2 && options[0] == MENU.LIBRARY && options[1] == 2)
      {
        // GET VIDEO PLAYLISTS
        String title = "Video";
        String[] strings = {
          "All Video",
          "Actors",
          "Genre",
          "Rating"
          };

        int[] opts = { 0, 0, 0, 0 };

        int last_offset = 0;
        int total_count = 0;
        String[] last_string = null;
        int[] last_opts = null;

        if (MediaController.CreateStringsPage(strings, opts, ref offset, page_size,
          ref last_offset, ref total_count, ref last_string, ref last_opts))
        {
          return ListOption.Encode(ref cmd_out, ref ints_out, ref strs_out, ref bytes_out,
            offset, page_size, last_offset, total_count, jump, options, last_opts, title, last_string);
        }
      }

      // All video items as one playlist, with prefix_count 3.
      if (options.Length >= 3 && options[0] == MENU.LIBRARY && options[1] == 2 &&
        options[2] == 0)
      {
        String pl_title = "All Videos";
        String[] pl_names = null;
        IWMPPlaylist pl = MyMediaController.CreatePlayList("video", null, null, ref pl_names);
        int prefix_count = 3;

        return CreateItemOperations(ref cmd_out, ref ints_out, ref strs_out, ref bytes_out, ref async_respond,
          ref offset, ref jump, ref options, page_size, prefix_count, pl, pl_title);
      }

      // Distinct Actor values of video items; null or empty names become NA.
      if (options.Length == 3 && options[0] == MENU.LIBRARY && options[1] == 2 && options[2] == 1)
      {
        // GET VIDEO ACTORS
        String title = "Actors";
        int last_offset = 0;
        int total_count = 0;
        String[] actors = null;

        actors = MyMediaController.CreateAttributePage("video", "Actor", null, null, ref actors,
          ref offset, page_size, ref last_offset, ref total_count);

        int[] opts = null;
        if (actors != null)
        {
          opts = new int[actors.Length];
          for (int i = 0; i < actors.Length; i++)
          {
            if (actors[i] == null) actors[i] = String.Empty;
            if (actors[i].Length == 0) actors[i] = NA;
            opts[i] = LISTOPTION.ITEMTYPE.GROUP;
          }
        }

        return ListOption.Encode(ref cmd_out, ref ints_out, ref strs_out, ref bytes_out,
          offset, page_size, last_offset, total_count, jump, options, opts, title, actors);
      }

      // Videos of the actor at position options[3], with prefix_count 4; the default title is
      // replaced by the last returned name.
      if (options.Length >= 4 && options[0] == MENU.LIBRARY && options[1] == 2 && options[2] == 1 &&
        options[3] >= 0)
      {
        // PLAY ACTOR
        String pl_title = "Albums";
        String[] pl_names = null;
        String[] attributes = { "Actor" };
        int[] query_operator = { options[3] };
        IWMPPlaylist pl = MyMediaController.CreatePlayList("video", attributes, query_operator, ref pl_names);
        if (pl_names != null && pl_names.Length > 0 && pl_names[pl_names.Length-1] != null) 
          pl_title = pl_names[pl_names.Length-1];
        int prefix_count = 4;

        return CreateItemOperations(ref cmd_out, ref ints_out, ref strs_out, ref bytes_out, ref async_respond,
          ref offset, ref jump, ref options, page_size, prefix_count, pl, pl_title);
      }

      // Distinct video genres, listed as GROUP rows.
      if (options.Length == 3 && options[0] == MENU.LIBRARY && options[1] == 2 && options[2] == 2)
      {
        // GENRE LIST
        String title = "Genre";
        int last_offset = 0;
        int total_count = 0;
        String[] genres = null;


        genres = MyMediaController.CreateAttributePage("video", "WM/Genre", null, null, ref genres,
          ref offset, page_size, ref last_offset, ref total_count);

        int[] opts = null;
        if (genres != null)
        {
          opts = new int[genres.Length];
          for (int i = 0; i < genres.Length; i++)
          {
            if (genres[i] == null) genres[i] = String.Empty;
            if (genres[i].Length == 0) genres[i] = NA;
            opts[i] = LISTOPTION.ITEMTYPE.GROUP;
          }
        }

        return ListOption.Encode(ref cmd_out, ref ints_out, ref strs_out, ref bytes_out,
          offset, page_size, last_offset, total_count, jump, options, opts, title, genres);
      }

      // Videos of one genre. The title stays empty unless a name comes back.
      if (options.Length >= 4 && options[0] == MENU.LIBRARY && options[1] == 2 && options[2] == 2 &&
        options[3] >= 0)
      {
        // GENRE CONTENTS
        String pl_title = String.Empty;
        String[] pl_names = null;
        String[] attributes = { "WM/Genre" };
        int[] query_operator = { options[3] };
        IWMPPlaylist pl = MyMediaController.CreatePlayList("video", attributes, query_operator, ref pl_names);
        if (pl_names != null && pl_names.Length > 0 && pl_names[pl_names.Length - 1] != null)
          pl_title = pl_names[pl_names.Length - 1];
        int prefix_count = 4;

        return CreateItemOperations(ref cmd_out, ref ints_out, ref strs_out, ref bytes_out, ref async_respond,
          ref offset, ref jump, ref options, page_size, prefix_count, pl, pl_title);
      }

      // Video rating split, laid out like the music one with options[3] 0 for Auto and 1 for User.
      if (options.Length == 3 && options[0] == MENU.LIBRARY && options[1] == 2 && options[2] == 3)
      {
        // GET Ratings
        String title = "Ratings";
        String[] strings = {
          "Auto",
          "User"
          };

        int[] opts = { 0, 0 };

        int last_offset = 0;
        int total_count = 0;
        String[] last_string = null;
        int[] last_opts = null;

        if (MediaController.CreateStringsPage(strings, opts, ref offset, page_size,
          ref last_offset, ref total_count, ref last_string, ref last_opts))
        {
          return ListOption.Encode(ref cmd_out, ref ints_out, ref strs_out, ref bytes_out,
            offset, page_size, last_offset, total_count, jump, options, last_opts, title, last_string);
        }
      }

      // Auto levels for video; the chosen level becomes options[4].
      if (options.Length == 4 && options[0] == MENU.LIBRARY && options[1] == 2 && options[2] == 3 &&
        options[3] == 0)
      {
        // GET AUTO RATINGS
        String title = "Auto";
        String[] strings = {
          "Unrated",
          "1 Star",
          "2 Stars",
          "3 Stars",
          "4 Stars",
          "5 Stars"
          };

        int[] opts = { 0, 0, 0, 0, 0, 0 };

        int last_offset = 0;
        int total_count = 0;
        String[] last_string = null;
        int[] last_opts = null;

        if (MediaController.CreateStringsPage(strings, opts, ref offset, page_size,
          ref last_offset, ref total_count, ref last_string, ref last_opts))
        {
          return ListOption.Encode(ref cmd_out, ref ints_out, ref strs_out, ref bytes_out,
            offset, page_size, last_offset, total_count, jump, options, last_opts, title, last_string);
        }
      }

      // Video playlist for an effective-rating level, with prefix_count 5.
      if (options.Length >= 5 && options[0] == MENU.LIBRARY && options[1] == 2 && options[2] == 3 &&
        options[3] == 0 && options[4] >= 0)
      {
        // OPEN AUTO RATING PLAYLIST
        String pl_title = string.Empty;
        String[] pl_names = {
          "Unrated",
          "1 Star",
          "2 Stars",
          "3 Stars",
          "4 Stars",
          "5 Stars"
          };
        // Only a level from 0 to 5 sets the title.
        if (options[4] >= 0 && options[4] < pl_names.Length) pl_title = pl_names[options[4]];
        IWMPPlaylist pl = MyMediaController.GetPlayListByEffectiveRating("video", options[4]);
        int prefix_count = 5;

        return CreateItemOperations(ref cmd_out, ref ints_out, ref strs_out, ref bytes_out, ref async_respond,
          ref offset, ref jump, ref options, page_size, prefix_count, pl, pl_title);
      }

      // User levels for video, laid out like the Auto ones.
      if (options.Length == 4 && options[0] == MENU.LIBRARY && options[1] == 2 && options[2] == 3 &&
        options[3] == 1)
      {
        // GET User RATINGS
        String title = "User";
        String[] strings = {
          "Unrated",
          "1 Star",
          "2 Stars",
          "3 Stars",
          "4 Stars",
          "5 Stars"
          };

        int[] opts = { 0, 0, 0, 0, 0, 0 };

        int last_offset = 0;
        int total_count = 0;
        String[] last_string = null;
        int[] last_opts = null;

        if (MediaController.CreateStringsPage(strings, opts, ref offset, page_size,
          ref last_offset, ref total_count, ref last_string, ref last_opts))
        {
          return ListOption.Encode(ref cmd_out, ref ints_out, ref strs_out, ref bytes_out,
            offset, page_size, last_offset, total_count, jump, options, last_opts, title, last_string);
        }
      }

      // Video playlist for a user-rating level, with prefix_count 5.
      if (options.Length >= 5 && options[0] == MENU.LIBRARY && options[1] == 2 && options[2] == 3 &&
        options[3] == 1 && options[4] >= 0)
      {
        // OPEN USER RATING PLAYLIST
        String pl_title = string.Empty;
        String[] pl_names = {
          "Unrated",
          "1 Star",
          "2 Stars",
          "3 Stars",
          "4 Stars",
          "5 Stars"
          };
        if (options[4] >= 0 && options[4] < pl_names.Length) 
          pl_title = pl_names[options[4]];
        IWMPPlaylist pl = MyMediaController.GetPlayListByUserRating("video", options[4]);
        int prefix_count = 5;

        return CreateItemOperations(ref cmd_out, ref ints_out, ref strs_out, ref bytes_out, ref async_respond,
          ref offset, ref jump, ref options, page_size, prefix_count, pl, pl_title);
      }

      // Playlist names, paged by the controller. Each row is GROUP, so selecting one opens the
      // playlist through the next branch.
      if (options.Length == 2 && options[0] == MENU.LIBRARY && options[1] == 3)
      {
        // GET PLAYLIST COLLECTIONS
        String title = "Playlists";
        int last_offset = 0;
        int total_count = 0;
        String[] playlist_names = null;

        playlist_names = MyMediaController.CreatePlayListsCollectionPage(ref offset, 
          page_size, ref last_offset, ref total_count);

        int[] opts = null;
        if (playlist_names != null)
        {
          opts = new int[playlist_names.Length];
          for (int i = 0; i < opts.Length; i++)
          {
            if (playlist_names[i] == null) playlist_names[i] = String.Empty;
            if (playlist_names[i].Length == 0) playlist_names[i] = NA;
            opts[i] = LISTOPTION.ITEMTYPE.GROUP;
          }
        }

        return ListOption.Encode(ref cmd_out, ref ints_out, ref strs_out, ref bytes_out,
          offset, page_size, last_offset, total_count, jump, options, opts, title, playlist_names);
      }

      // An opened playlist, where options[2] is its position, looked up in GetAllPlayLists. Static
      // and auto playlists get different handlers; the static one adds Move, Remove and Remove All
      // to the item menu.
      if (options.Length >= 3 && options[0] == MENU.LIBRARY && options[1] == 3 &&
        options[2] >= 0)
      {
        IWMPPlaylistArray pl_array;
        pl_array = MyMediaController.GetAllPlayLists();

        // An index at or past count skips the branch, and no later branch takes a Playlists path,
        // so false is returned.
        if (pl_array != null && pl_array.count > options[2])
        {
          IWMPPlaylist pl = pl_array.Item(options[2]);

          String pl_title = "";
          // A null item leaves the title empty; pl is still passed on to the helper.
          if (pl != null)
          {
            pl_title = pl.name;
          }

          int prefix_count = 3;
          // IsStaticPlaylist picks the handler; both use prefix_count 3, so options[3] is the item
          // index.
          if (MediaController.IsStaticPlaylist(pl))
          {
            return CreateStaticPlayListOperations(ref cmd_out, ref ints_out, ref strs_out, ref bytes_out, ref async_respond,
              ref offset, ref jump, ref options, page_size, prefix_count, pl, pl_title);
          }
          else
          {
            return CreateAutoPlayListOperations(ref cmd_out, ref ints_out, ref strs_out, ref bytes_out, ref async_respond,
              ref offset, ref jump, ref options, page_size, prefix_count, pl, pl_title);
          }
        }
      }

      // DVD/CD: this level and everything below it go to CreateCdromOperations with prefix_count
      // 2, so options[2] is a drive index.
      if (options.Length >= 2 && options[0] == MENU.LIBRARY && options[1] == 4)
      {
        // GET CDROMS
        String title = "DVD/CD";
        int prefix_count = 2;

        // The drive collection is fetched again for every request under DVD/CD.
        IWMPCdromCollection cdc = MyMediaController.GetAllCdroms();

        return CreateCdromOperations(ref cmd_out, ref ints_out, ref strs_out, ref bytes_out, ref async_respond,
          ref offset, ref jump, ref options, page_size, prefix_count, cdc, title);

      }

      // Browsing the computer: the elements from options[2] on are a path of entry indices.
      // BuildPath walks them, reports whether the path ends at a file, and reports how many
      // elements the path used.
      if (options.Length >= 2 && options[0]==MENU.LIBRARY && options[1] == 5)
      {
        // BROWSE COMPUTER
        int prefix_count = 2;
        bool file_result = false;
        int file_down_count = 0;
        String path_result = "";

        if (DiskBrowser.BuildPath(options, prefix_count, ref file_result, 
          ref file_down_count, ref path_result))
        {
          // A file was reached. file_down_count elements were path, so the file's menu starts at
          // prefix_count + file_down_count. Media files the player handles directly get the native
          // menu, other media files the alternate one, and all other files only Open.
          if (file_result)
          {
            // FILE SELECTED
            String filename = DiskBrowser.GetFileName(path_result);

            if (MyMediaController.IsMediaFile(path_result))
            {
              if (MyMediaController.IsNativeFile(path_result))
              {
                return CreateBrowseNativeOperations(ref cmd_out, ref ints_out, ref strs_out, ref bytes_out, ref async_respond,
                  ref offset, ref jump, options, page_size, prefix_count + file_down_count, path_result, filename);
              }
              else
              {
                return CreateBrowseAlternateOperations(ref cmd_out, ref ints_out, ref strs_out, ref bytes_out, ref async_respond,
                  ref offset, ref jump, options, page_size, prefix_count + file_down_count, path_result, filename);
              }
            }
            else
            {
              return CreateFileOperations(ref cmd_out, ref ints_out, ref strs_out, ref bytes_out, ref async_respond,
                  ref offset, ref jump, options, page_size, prefix_count + file_down_count, path_result, filename);
            }
          }
          else
          {
            // BROWSE DEEPER
            int last_page_ = 0, total_count_ = 0;
            String title = "";

            // The path ends at a folder: one page of its entries is listed, each typed MEDIA, and
            // CreateDiskPage also supplies the title.
            String[] items = DiskBrowser.CreateDiskPage(path_result, ref offset, page_size,
              ref last_page_, ref total_count_, ref title);

            int[] opts = null;
            if (items != null)
            {
              opts = new int[items.Length];
              for (int i = 0; i < items.Length; i++)
              {
                if (items[i] == null) items[i] = String.Empty;
                if (items[i].Length == 0) items[i] = NA;
                opts[i] = LISTOPTION.ITEMTYPE.MEDIA;
              }
            }

            return ListOption.Encode(ref cmd_out, ref ints_out, ref strs_out, ref bytes_out,
              offset, page_size, last_page_, total_count_, jump, options, opts, title, items);
          }
        }
        else
        {
          // START AT ROOT PATH
          int last_page_ = 0, total_count_ = 0;
          String title = "";

          // BuildPath returned false, so the listing is built from path_result as BuildPath left
          // it.
          String[] items = DiskBrowser.CreateDiskPage(path_result, ref offset, page_size,
            ref last_page_, ref total_count_, ref title);

          int[] opts = null;
          if (items != null)
          {
            opts = new int[items.Length];
            for (int i = 0; i < items.Length; i++)
            {
              if (items[i] == null) items[i] = String.Empty;
              if (items[i].Length == 0) items[i] = NA;
              // Every disk entry is typed MEDIA, whether it is a folder or a file; BuildPath sorts
              // them out on the next request.
              opts[i] = LISTOPTION.ITEMTYPE.MEDIA;
            }
          }

          return ListOption.Encode(ref cmd_out, ref ints_out, ref strs_out, ref bytes_out,
            offset, page_size, last_page_, total_count_, jump, options, opts, title, items);
        }
      }

      // Now Playing takes any path that starts with 0. prefix_count 1 makes options[1] the item
      // index in the current playlist.
      if (options.Length >= 1 && options[0]==MENU.NOWPLAYING)
      {
        int prefix_count = 1;

        String pl_title = "Now Playing";
        IWMPPlaylist pl = MyMediaController.GetCurrentPlaylist();

        return CreateNowPlayingOperations(ref cmd_out, ref ints_out, ref strs_out, ref bytes_out, ref async_respond,
          ref offset, ref jump, ref options, page_size, prefix_count, pl, pl_title);
      }
      // No branch matched this path.
      return false;
    }

    /// <summary>
    /// Serves a library playlist and its per-item actions. With prefix_count p, a path of length p
    /// lists the playlist, p+1 shows the menu for item options[p], p+2 runs or opens choice
    /// options[p+1], and p+3 applies the target options[p+2] picked from the list that choice
    /// opened. Actions reply by calling SelectExecute again with a shorter path. Any other length,
    /// or a choice that ends without a reply, returns false.
    /// </summary>
    bool CreateItemOperations(
      ref int cmd_out, ref int[][] ints_out, ref string[][] strs_out, ref byte[][][] bytes_out, ref bool async_respond,
      ref int offset, ref int jump, ref int[] options, int page_size,
      int prefix_count, IWMPPlaylist pl, String pl_title)
    {
      // A null path lists the playlist the same way as length p.
      if (options == null)
      {
        int last_offset = 0;
        int total_count = 0;
        String[] playlist = null;
        int[] playlist_options = null;

        // With no playlist both arrays stay null and an empty page is encoded.
        if (pl != null)
        {
          playlist = MediaController.CreatePlayListPage(pl, ref offset, page_size,
              ref last_offset, ref total_count);

          if (playlist != null)
          {
            playlist_options = new int[playlist.Length];
            for (int i = 0; i < playlist.Length; i++)
            {
              if (playlist[i] == null) playlist[i] = String.Empty;
              if (playlist[i].Length == 0) playlist[i] = NA;
              playlist_options[i] = LISTOPTION.ITEMTYPE.MEDIA;
            }
          }
        }

        return ListOption.Encode(ref cmd_out, ref ints_out, ref strs_out, ref bytes_out,
          offset, page_size, last_offset, total_count, jump, options, playlist_options, pl_title, playlist);
      }

      // Length p: the path names the playlist itself.
      if (options.Length == prefix_count)
      {
        int last_offset = 0;
        int total_count = 0;
        String[] playlist = null;
        int[] playlist_options = null;

        if (pl != null)
        {
          playlist = MediaController.CreatePlayListPage(pl, ref offset, page_size,
            ref last_offset, ref total_count);

          if (playlist != null)
          {
            playlist_options = new int[playlist.Length];
            for (int i = 0; i < playlist.Length; i++)
            {
              if (playlist[i] == null) playlist[i] = String.Empty;
              if (playlist[i].Length == 0) playlist[i] = NA;
              playlist_options[i] = LISTOPTION.ITEMTYPE.MEDIA;
            }
          }
        }

        return ListOption.Encode(ref cmd_out, ref ints_out, ref strs_out, ref bytes_out,
          offset, page_size, last_offset, total_count, jump, options, playlist_options, pl_title, playlist);
      }

      // Length p+1: the last element is the item index, and the item's action menu is sent.
      if (options.Length == prefix_count + 1)
      {
        int last_offset = 0;
        int total_count = 0;
        String[] strings = null;
        int[] opts = null;

        String title = "Menu";
        // The item's name becomes the title only when the index is below the playlist count;
        // otherwise the title stays Menu.
        if (pl != null && options[prefix_count] < pl.count)
        {
          title = pl[options[prefix_count]].name;
        }

        String[] menu_strings = {
          "Play File",
          "Play All",
          "Add File To",
          "Add All To",
          "Rate",
          "Delete",
          "Details"
          };

        // One type value for each of the seven menu entries, all the same.
        int[] menu_opts = { 2, 2, 2, 2, 2, 2, 2 };

        if (MediaController.CreateStringsPage(menu_strings, menu_opts, ref offset, page_size,
          ref last_offset, ref total_count, ref strings, ref opts))
        {
          return ListOption.Encode(ref cmd_out, ref ints_out, ref strs_out, ref bytes_out,
            offset, page_size, last_offset, total_count, jump, options, opts, title, strings);
        }
      }

      // Length p+2: the last element is an ITEMOPTION value.
      if (options.Length == prefix_count + 2)
      {
        int item_index = options[prefix_count];
        int item_option = options[prefix_count + 1];

        switch (item_option)
        {
          case ITEMOPTION.PLAY:
            {
              // Without a playlist there is nothing to load, and break leads to false.
              if (pl == null) break;
              // The third argument is false for a single file here and true for Play All below;
              // both pass the same item index.
              MyMediaController.LoadMedia(pl, options[prefix_count], false);

              int[] options2 = null;
              // options[Length-2] is the item index. Rounding it down to a multiple of page_size
              // reopens the playlist page that shows it: item 47 with page_size 20 gives offset
              // 40.
              int parent_offset = options[options.Length - 2];
              parent_offset = (parent_offset / page_size) * page_size;

              // Dropping the option and the item index leaves the p-element path of the playlist
              // itself.
              if (ArrayHelper.TruncateArray(ref options2, options, 2))
              {
                return SelectExecute(ref cmd_out, ref ints_out, ref strs_out, ref bytes_out, ref async_respond,
                  parent_offset, jump, options2, page_size);
              }
            }
            break;

          case ITEMOPTION.PLAYALL:
            {
              if (pl == null) break;
              // Passes true so the whole playlist is loaded from this item; the return path is the
              // same as Play File.
              MyMediaController.LoadMedia(pl, item_index, true);

              int[] options2 = null;
              int parent_offset = options[options.Length - 2];
              parent_offset = (parent_offset / page_size) * page_size;

              if (ArrayHelper.TruncateArray(ref options2, options, 2))
              {
                return SelectExecute(ref cmd_out, ref ints_out, ref strs_out, ref bytes_out, ref async_respond,
                  parent_offset, jump, options2, page_size);
              }
            }
            break;

          // Target list for Add All To: Now Playing first, then each playlist from
          // GetAllPlayLists(true), all typed FUNCTION. The client's pick comes back as
          // options[p+2].
          case ITEMOPTION.ADDALLTO:
            {
              String title = "Add All To";
              int last_page_ = 0, total_count_ = 0;

              String[] strings = null;
              int[] opts = null;

              String play_string = "Now Playing";

              String[] lists = MyMediaController.GetAllPlayLists(true);

              // With no playlists the only target is Now Playing.
              if (lists == null)
              {
                strings = new String[] { play_string };
              }
              else
              {
                strings = new String[lists.Length + 1];
                strings[0] = play_string;
                for (int i = 0; i < lists.Length; i++)
                {
                  strings[i + 1] = lists[i];
                }
              }

              if (strings != null)
              {
                opts = new int[strings.Length];
                for (int i = 0; i < opts.Length; i++)
                {
                  opts[i] = LISTOPTION.ITEMTYPE.FUNCTION;
                }
              }

              // strings and opts are both input and output here; the page replaces the full
              // arrays.
              if (MediaController.CreateStringsPage(strings, opts, ref offset, page_size,
                ref last_page_, ref total_count_, ref strings, ref opts))
              {
                return ListOption.Encode(ref cmd_out, ref ints_out, ref strs_out, ref bytes_out,
                  offset, page_size, last_page_, total_count_, jump, options, opts, title, strings);
              }
            }
            break;

          // Target list for a single item, built the same way as for Add All To, so Now Playing is
          // row 0 and playlist k is row k+1.
          case ITEMOPTION.ADDTO:
            {
              String title = "Add File To";
              int last_page_ = 0, total_count_ = 0;

              String[] strings = null;
              int[] opts = null;

              String play_string = "Now Playing";

              String[] lists = MyMediaController.GetAllPlayLists(true);

              if (lists == null)
              {
                strings = new String[] { play_string };
              }
              else
              {
                strings = new String[lists.Length + 1];
                strings[0] = play_string;
                for (int i = 0; i < lists.Length; i++)
                {
                  strings[i + 1] = lists[i];
                }
              }

              if (strings != null)
              {
                opts = new int[strings.Length];
                for (int i = 0; i < opts.Length; i++)
                {
                  opts[i] = LISTOPTION.ITEMTYPE.FUNCTION;
                }
              }

              if (MediaController.CreateStringsPage(strings, opts, ref offset, page_size,
                ref last_page_, ref total_count_, ref strings, ref opts))
              {
                return ListOption.Encode(ref cmd_out, ref ints_out, ref strs_out, ref bytes_out,
                  offset, page_size, last_page_, total_count_, jump, options, opts, title, strings);
              }
            }
            break;

          // Rating picker: six levels, with the item's current level typed RATING and the others
          // STARS, and the current level's label as the title.
          case ITEMOPTION.RATE:
            {
              String title = "Rating";
              bool current_item = false;
              int current_rating = MyMediaController.GetMediaRatingInStars(pl, item_index, ref current_item);

              // Clamps an out-of-range result to Unrated so star_strings[current_rating] stays
              // inside the six entries; a result of 7 or -1 becomes 0.
              if (current_rating < 0 || current_rating > 5) current_rating = 0;


              String[] star_strings = {
                                        "Unrated",
                                        "1 Star",
                                        "2 Stars",
                                        "3 Stars",
                                        "4 Stars",
                                        "5 Stars"
                                      };
              title = star_strings[current_rating];

              int[] star_options = new int[star_strings.Length];
              for (int i = 0; i < star_options.Length; i++)
              {
                if (i == current_rating)
                {
                  // CURRENT RATING SELECTED
                  star_options[i] = LISTOPTION.ITEMTYPE.RATING;
                }
                else
                {
                  // NOT CURRENT RATING
                  star_options[i] = LISTOPTION.ITEMTYPE.STARS;
                }
              }

              int last_offset_ = 0;
              int total_count_ = 0;
              String[] strings = null;
              int[] strings_opts = null;


              // A paging failure leads through break to false.
              if (!MediaController.CreateStringsPage(star_strings, star_options, ref offset, page_size,
                ref last_offset_, ref total_count_, ref strings, ref strings_opts))
              {
                break;
              }
              return ListOption.Encode(ref cmd_out, ref ints_out, ref strs_out, ref bytes_out,
                offset, page_size, last_offset_, total_count_, jump, options, strings_opts, title, strings);
            }

          // Deletes the item, then shows the playlist again from offset 0, since the positions
          // after the removed item have moved.
          case ITEMOPTION.DELETE:
            {
              if (pl == null) break;
              MyMediaController.DeleteMedia(pl, item_index);

              int[] options2 = null;

              if (ArrayHelper.TruncateArray(ref options2, options, 2))
              {
                return SelectExecute(ref cmd_out, ref ints_out, ref strs_out, ref bytes_out, ref async_respond,
                  0, jump, options2, page_size);
              }
            }
            break;

          // Details are sent as a text screen rather than a list, starting at 0.
          case ITEMOPTION.INFO:
            {
              String title = "Details";
              String[] text = MyMediaController.GetMediaDetails(pl, item_index);
              return TextState.Encode(ref cmd_out, ref ints_out, ref strs_out, ref bytes_out,
                  0, text, title);
            }
        }
      }
      else if (options.Length == prefix_count + 3)
      {
        // Length p+3: item index, option, and the target picked from the list that option opened.
        int item_index = options[prefix_count];
        int item_option = options[prefix_count + 1];

        int item_addend = options[prefix_count + 2];

        switch (item_option)
        {
          case ITEMOPTION.ADDTO:
            // Target 0 is the Now Playing row; target k from 1 on maps to playlist k-1 because Now
            // Playing was put first. With playlists {A, B}, target 2 is B. The playlists are read
            // again here, so the mapping holds only while that list is unchanged between the two
            // requests.
            if (item_addend == 0)
            {
              MyMediaController.AddToNowPlaying(pl, item_index);
            }
            else
            {
              // ADD TO PLAYLIST
              String[] pls = MyMediaController.GetAllPlayLists(true);
              // A target outside the list adds nothing, but the item menu is still reopened.
              if (pls != null && item_addend >= 1 && item_addend <= pls.Length)
              {
                MyMediaController.AddToStaticPlaylist(pl, item_index, pls[item_addend - 1]);
              }
            }

            int[] options2 = null;
            // Here options[Length-2] is the option value, so cutting two elements reopens the item
            // menu at the page that holds it.
            int parent_offset = options[options.Length - 2];
            parent_offset = (parent_offset / page_size) * page_size;

            if (ArrayHelper.TruncateArray(ref options2, options, 2))
            {
              return SelectExecute(ref cmd_out, ref ints_out, ref strs_out, ref bytes_out, ref async_respond,
                parent_offset, jump, options2, page_size);
            }
            break;

          case ITEMOPTION.ADDALLTO:
            // Same target mapping as Add File To, applied to every item of the playlist.
            if (item_addend == 0)
            {
              MyMediaController.AddAllToNowPlaying(pl);
            }
            else
            {
              // ADD TO PLAYLIST
              String[] pls = MyMediaController.GetAllPlayLists(true);
              if (pls != null && item_addend >= 1 && item_addend <= pls.Length)
              {
                MyMediaController.AddAllToStaticPlaylist(pl, pls[item_addend - 1]);
              }
            }

            int[] options6 = null;
            // As above, the option value sets the page of the item menu that is reopened.
            int parent_offset2 = options[options.Length - 2];
            parent_offset2 = (parent_offset2 / page_size) * page_size;

            if (ArrayHelper.TruncateArray(ref options6, options, 2))
            {
              return SelectExecute(ref cmd_out, ref ints_out, ref strs_out, ref bytes_out, ref async_respond,
                parent_offset2, jump, options6, page_size);
            }
            break;

          case ITEMOPTION.RATE:
            {
              // Sets the rating to the picked level, then cuts one element to return to the rating
              // picker, which now marks the new level. options[Length-1] is that level, 0 to 5, so
              // with page_size 20 the offset rounds to 0.
              MyMediaController.SetMediaRatingInStars(pl, item_index, item_addend);

              int[] options7 = null;

              int parent_offset3 = options[options.Length - 1];
              parent_offset3 = (parent_offset3 / page_size) * page_size;

              if (ArrayHelper.TruncateArray(ref options7, options, 1))
              {
                return SelectExecute(ref cmd_out, ref ints_out, ref strs_out, ref bytes_out, ref async_respond,
                parent_offset3, jump, options7, page_size);
              }
            }
            break;
        }
      }

      return false;
    }

    /// <summary>
    /// Drive list and per-drive actions under DVD/CD. With prefix_count p, length p lists the
    /// drives, p+1 shows the menu for drive options[p] titled with its drive specifier, and p+2 or
    /// more runs Eject, Play Disc or Browse. Browsing passes the rest of the path to DiskBrowser,
    /// rooted at the drive.
    /// </summary>
    bool CreateCdromOperations(
      ref int cmd_out, ref int[][] ints_out, ref string[][] strs_out, ref byte[][][] bytes_out, ref bool async_respond,
      ref int offset, ref int jump, ref int[] options, int page_size, 
      int prefix_count, IWMPCdromCollection cdc, String title)
    {
      if (options == null)
      {
        int last_offset = 0;
        int total_count = 0;
        String[] cdrom = null;
        int[] cdrom_options = null;

        // With no collection both arrays stay null and an empty page goes out.
        if (cdc != null)
        {
          cdrom = MediaController.CreateCdromPage(cdc, ref offset, page_size,
            ref last_offset, ref total_count);

          if (cdrom != null)
          {
            cdrom_options = new int[cdrom.Length];
            for (int i = 0; i < cdrom.Length; i++)
            {
              if (cdrom[i] == null) cdrom[i] = String.Empty;
              if (cdrom[i].Length == 0) cdrom[i] = NA;
              cdrom_options[i] = LISTOPTION.ITEMTYPE.MEDIA;
            }
          }
        }

        return ListOption.Encode(ref cmd_out, ref ints_out, ref strs_out, ref bytes_out,
          offset, page_size, last_offset, total_count, jump, options, cdrom_options, title, cdrom);
      }

      if (options.Length == prefix_count)
      {
        int last_offset = 0;
        int total_count = 0;
        String[] cdrom = null;
        int[] cdrom_options = null;

        if (cdc != null)
        {
          cdrom = MediaController.CreateCdromPage(cdc, ref offset, page_size,
            ref last_offset, ref total_count);

          if (cdrom != null)
          {
            cdrom_options = new int[cdrom.Length];
            for (int i = 0; i < cdrom.Length; i++)
            {
              if (cdrom[i] == null) cdrom[i] = String.Empty;
              if (cdrom[i].Length == 0) cdrom[i] = NA;
              cdrom_options[i] = LISTOPTION.ITEMTYPE.MEDIA;
            }
          }
        }

        return ListOption.Encode(ref cmd_out, ref ints_out, ref strs_out, ref bytes_out,
          offset, page_size, last_offset, total_count, jump, options, cdrom_options, title, cdrom);
      }

      if (options.Length == prefix_count + 1)
      {
        int last_offset = 0;
        int total_count = 0;
        String[] strings = null;
        int[] opts = null;

        String menu_title = "Options";
        // An index outside the collection keeps the Options title.
        if (cdc != null && options[prefix_count] < cdc.count)
        {
          menu_title = cdc.Item(options[prefix_count]).driveSpecifier;
        }

        String[] menu_strings = {
          "Eject",
          "Play Disc",
          "Browse",
          };

        // One type value for each of the three drive actions, all the same.
        int[] menu_opts = { 2, 2, 2 };

        if (MediaController.CreateStringsPage(menu_strings, menu_opts, ref offset, page_size,
          ref last_offset, ref total_count, ref strings, ref opts))
        {
          return ListOption.Encode(ref cmd_out, ref ints_out, ref strs_out, ref bytes_out,
            offset, page_size, last_offset, total_count, jump, options, opts, menu_title, strings);
        }
      }
      else if (options.Length >= prefix_count + 2)
      {
        int disc_index = options[prefix_count];
        int disc_option = options[prefix_count + 1];

        // A drive index outside the collection or a null drive ends the request with false.
        if (disc_index < 0 || disc_index >= cdc.count) return false;
        IWMPCdrom cdrom = cdc.Item(disc_index);
        if (cdrom == null) return false;

        switch (disc_option)
        {
          // Eject and Play Disc swallow any exception and then break, so the method returns false
          // and no page is encoded for them.
          case DISCOPTION.EJECT:
            try
            {
              cdrom.eject();
            }
            catch (Exception) { }
            break;

          case DISCOPTION.PLAY:
            try
            {
              // The disc's playlist is loaded from index 0 with the flag true, as for Play All
              // elsewhere; a null playlist returns false at once.
              IWMPPlaylist pl = cdrom.Playlist;
              if(pl == null) return false;
              MyMediaController.LoadMedia(pl, 0, true);
            }
            catch (Exception) { }
            break;

          case DISCOPTION.BROWSE:
            // Exactly p+2: the root of the drive is listed, titled by CreateDiskPage.
            if (options.Length == prefix_count + 2)
            {
              // DISC MENU
              int last_page_ = 0, total_count_ = 0;
              String disk_title = "";

              String[] items = DiskBrowser.CreateDiskPage(cdrom.driveSpecifier, ref offset, page_size,
                ref last_page_, ref total_count_, ref disk_title);

              int[] opts = null;
              if (items != null)
              {
                opts = new int[items.Length];
                for (int i = 0; i < items.Length; i++)
                {
                  if (items[i] == null) items[i] = String.Empty;
                  if (items[i].Length == 0) items[i] = NA;
                  opts[i] = LISTOPTION.ITEMTYPE.MEDIA;
                }
              }

              return ListOption.Encode(ref cmd_out, ref ints_out, ref strs_out, ref bytes_out,
                offset, page_size, last_page_, total_count_, jump, options, opts, disk_title, items);
            }
            else if (options.Length > prefix_count + 2)
            {
              // DISC DISC MENU
              bool file_result = false;
              int file_down_count = 0;
              String path_result = "";

              // BuildPath starts at the drive specifier plus a backslash and reads path elements
              // from index p+2, so a file found here gets its menu at p + 2 + file_down_count.
              if (DiskBrowser.BuildPath(cdrom.driveSpecifier + "\\", options, prefix_count + 2, ref file_result,
                ref file_down_count, ref path_result))
              {
                if (file_result)
                {
                  // DISC FILE SELECTED
                  String filename = DiskBrowser.GetFileName(path_result);

                  // Same split by file type as when browsing the computer: native media, other
                  // media, or a plain file.
                  if (MyMediaController.IsMediaFile(path_result))
                  {
                    if (MyMediaController.IsNativeFile(path_result))
                    {
                      return CreateBrowseNativeOperations(ref cmd_out, ref ints_out, ref strs_out, ref bytes_out, ref async_respond,
                        ref offset, ref jump, options, page_size, prefix_count + 2 + file_down_count, path_result, filename);
                    }
                    else
                    {
                      return CreateBrowseAlternateOperations(ref cmd_out, ref ints_out, ref strs_out, ref bytes_out, ref async_respond,
                        ref offset, ref jump, options, page_size, prefix_count + 2 + file_down_count, path_result, filename);
                    }
                  }
                  else
                  {
                    return CreateFileOperations(ref cmd_out, ref ints_out, ref strs_out, ref bytes_out, ref async_respond,
                      ref offset, ref jump, options, page_size, prefix_count + 2 + file_down_count, path_result, filename);
                  }
                }
                else
                {
                  // BROWSE DEEPER

                  int last_page_ = 0, total_count_ = 0;
                  String disk_title = "";

                  // The path ends at a folder on the disc, so one page of its entries is listed.
                  String[] items = DiskBrowser.CreateDiskPage(path_result, ref offset, page_size,
                    ref last_page_, ref total_count_, ref disk_title);

                  int[] opts = null;
                  if (items != null)
                  {
                    opts = new int[items.Length];
                    for (int i = 0; i < items.Length; i++)
                    {
                      if (items[i] == null) items[i] = String.Empty;
                      if (items[i].Length == 0) items[i] = NA;
                      opts[i] = LISTOPTION.ITEMTYPE.MEDIA;
                    }
                  }

                  return ListOption.Encode(ref cmd_out, ref ints_out, ref strs_out, ref bytes_out,
                    offset, page_size, last_page_, total_count_, jump, options, opts, disk_title, items);
                }
              }
            }
            // A BuildPath failure under Browse also ends in false.
            break;
        }
      }

      return false;
    }

    /// <summary>
    /// File menu for a media file the player handles directly. With prefix_count p, the number of
    /// elements used by the path, length p shows the five-entry menu, p+1 runs or opens the choice,
    /// and p+2 applies a target for Add File To or Add All To. When no reply was encoded, as after
    /// Open File or for an unknown choice, the method still returns true.
    /// </summary>
    bool CreateBrowseNativeOperations(
      ref int cmd_out, ref int[][] ints_out, ref string[][] strs_out, ref byte[][][] bytes_out, ref bool async_respond,
      ref int offset, ref int jump, int[] options, int page_size,
      int prefix_count, 
      String url, String filename)
    {
      // A null path gets the same menu as length p, titled with the file name when one is given.
      if (options == null)
      {
        int last_offset = 0;
        int total_count = 0;
        String[] strings = null;
        int[] opts = null;

        String title = "Menu";
        if (filename != null) title = filename;

        String[] menu_strings = {
          "Open File",
          "Play File",
          "Play All",
          "Add File To",
          "Add All To"
          };

        int[] menu_opts = new int[menu_strings.Length];
        for (int i = 0; i < menu_opts.Length; i++)
        {
          menu_opts[i] = LISTOPTION.ITEMTYPE.FUNCTION;
        }

        if (MediaController.CreateStringsPage(menu_strings, menu_opts, ref offset, page_size,
          ref last_offset, ref total_count, ref strings, ref opts))
        {
          return ListOption.Encode(ref cmd_out, ref ints_out, ref strs_out, ref bytes_out,
            offset, page_size, last_offset, total_count, jump, options, opts, title, strings);
        }
      }
      else if (options.Length == prefix_count)
      {
        int last_offset = 0;
        int total_count = 0;
        String[] strings = null;
        int[] opts = null;

        String title = "Menu";
        if (filename != null) title = filename;

        String[] menu_strings = {
          "Open File",
          "Play File",
          "Play All",
          "Add File To",
          "Add All To"
          };

        int[] menu_opts = new int[menu_strings.Length];
        for (int i = 0; i < menu_opts.Length; i++)
        {
          menu_opts[i] = LISTOPTION.ITEMTYPE.FUNCTION;
        }

        if (MediaController.CreateStringsPage(menu_strings, menu_opts, ref offset, page_size,
          ref last_offset, ref total_count, ref strings, ref opts))
        {
          return ListOption.Encode(ref cmd_out, ref ints_out, ref strs_out, ref bytes_out,
            offset, page_size, last_offset, total_count, jump, options, opts, title, strings);
        }
      }
      else
      {
        // Length p+1: the last element is a BROWSENATIVEOPTION value.
        if (options.Length == prefix_count + 1)
        {
          int file_option = options[prefix_count];

          switch (file_option)
          {
            case BROWSENATIVEOPTION.OPEN:
              // Open acts only on a non-empty url. Nothing is encoded, and the method ends with
              // true.
              if (url != null && url.Length > 0)
              {
                URLHelper.OpenUrl(url);
              }
              break;

            case BROWSENATIVEOPTION.PLAY:
              // Plays only this file, then returns to the folder listing.
              MyMediaController.LoadMedia(url);
              {
                int[] options2 = null;
                // options[Length-2] is the file's position in its folder, so the folder reopens at
                // the page holding it; cutting two elements removes the option and the file index.
                int parent_offset = options[options.Length - 2];
                parent_offset = (parent_offset / page_size) * page_size;

                if (ArrayHelper.TruncateArray(ref options2, options, 2))
                {
                  return SelectExecute(ref cmd_out, ref ints_out, ref strs_out, ref bytes_out, ref async_respond,
                    parent_offset, jump, options2, page_size);
                }
              }
              break;

            case BROWSENATIVEOPTION.PLAYALL:
              // LoadAllMedia gets the same url; the return path matches Play File.
              MyMediaController.LoadAllMedia(url);
              {
                int[] options2 = null;
                int parent_offset = options[options.Length - 2];
                parent_offset = (parent_offset / page_size) * page_size;

                if (ArrayHelper.TruncateArray(ref options2, options, 2))
                {
                  return SelectExecute(ref cmd_out, ref ints_out, ref strs_out, ref bytes_out, ref async_respond,
                    parent_offset, jump, options2, page_size);
                }
              }
              break;

            // Targets here are Now Playing, then Library, then the playlists, so playlist k sits
            // at row k+2.
            case BROWSENATIVEOPTION.ADDTO:
              {
                String title = "Add File To";
                int last_page_ = 0, total_count_ = 0;

                String[] strings = null;
                int[] opts = null;

                String play_string = "Now Playing";
                String all_string = "Library";

                String[] lists = MyMediaController.GetAllPlayLists(true);

                if (lists == null)
                {
                  // With no playlists only the two fixed targets are offered.
                  strings = new String[] { play_string, all_string };
                }
                else
                {
                  strings = new String[lists.Length + 2];
                  strings[0] = play_string;
                  strings[1] = all_string;
                  for (int i = 0; i < lists.Length; i++)
                  {
                    strings[i + 2] = lists[i];
                  }
                }

                if (strings != null)
                {
                  opts = new int[strings.Length];
                  for (int i = 0; i < opts.Length; i++)
                  {
                    opts[i] = LISTOPTION.ITEMTYPE.FUNCTION;
                  }
                }

                if (MediaController.CreateStringsPage(strings, opts, ref offset, page_size,
                  ref last_page_, ref total_count_, ref strings, ref opts))
                {
                  return ListOption.Encode(ref cmd_out, ref ints_out, ref strs_out, ref bytes_out,
                    offset, page_size, last_page_, total_count_, jump, options, opts, title, strings);
                }
              }
              break;

            case BROWSENATIVEOPTION.ADDALLTO:
              {
                String title = "Add All To";
                int last_page_ = 0, total_count_ = 0;

                String[] strings = null;
                int[] opts = null;

                String play_string = "Now Playing";
                String all_string = "Library";

                String[] lists = MyMediaController.GetAllPlayLists(true);

                if (lists == null)
                {
                  strings = new String[] { play_string, all_string };
                }
                else
                {
                  strings = new String[lists.Length + 2];
                  strings[0] = play_string;
                  strings[1] = all_string;
                  for (int i = 0; i < lists.Length; i++)
                  {
                    strings[i + 2] = lists[i];
                  }
                }

                if (strings != null)
                {
                  opts = new int[strings.Length];
                  for (int i = 0; i < opts.Length; i++)
                  {
                    opts[i] = LISTOPTION.ITEMTYPE.FUNCTION;
                  }
                }

                if (MediaController.CreateStringsPage(strings, opts, ref offset, page_size,
                  ref last_page_, ref total_count_, ref strings, ref opts))
                {
                  return ListOption.Encode(ref cmd_out, ref ints_out, ref strs_out, ref bytes_out,
                    offset, page_size, last_page_, total_count_, jump, options, opts, title, strings);
                }
              }
              break;
          }
        }
        else if (options.Length == prefix_count + 2)
        {
          // Length p+2: option followed by the picked target row.
          int file_option = options[prefix_count];
          int file_addend = options[prefix_count + 1];

          switch (file_option)
          {
            case BROWSENATIVEOPTION.ADDTO:
              // Target 0 adds to Now Playing, 1 to the library, and k from 2 on to playlist k-2.
              // With playlists {A, B, C}, target 4 picks C; the bound k <= Length + 1 keeps k - 2
              // in range.
              if (file_addend == 0)
              {
                MyMediaController.AddToNowPlaying(url);
              }
              else if (file_addend == 1)
              {
                MyMediaController.AddToLibrary(url);
              }
              else
              {
                // ADD TO PLAYLIST
                String[] pls = MyMediaController.GetAllPlayLists(true);
                if (pls != null && file_addend >= 2 && file_addend <= (pls.Length + 1))
                {
                  MyMediaController.AddToStaticPlaylist(url, pls[file_addend - 2]);
                }
              }
              {
                int[] options2 = null;
                // options[Length-2] is the option value, so cutting two elements reopens the file
                // menu at the page holding it.
                int parent_offset = options[options.Length - 2];
                parent_offset = (parent_offset / page_size) * page_size;

                if (ArrayHelper.TruncateArray(ref options2, options, 2))
                {
                  return SelectExecute(ref cmd_out, ref ints_out, ref strs_out, ref bytes_out, ref async_respond,
                    parent_offset, jump, options2, page_size);
                }
              }

              break;

            case BROWSENATIVEOPTION.ADDALLTO:
              // Same target mapping as Add File To, using the all-items calls for the url.
              if (file_addend == 0)
              {
                MyMediaController.AddAllToNowPlaying(url);
              }
              else if (file_addend == 1)
              {
                MyMediaController.AddAllToLibrary(url);
              }
              else
              {
                // ADD TO PLAYLIST
                String[] pls = MyMediaController.GetAllPlayLists(true);
                if (pls != null && file_addend >= 2 && file_addend <= (pls.Length + 1))
                {
                  MyMediaController.AddAllToStaticPlaylist(url, pls[file_addend - 2]);
                }
              }
              {
                int[] options2 = null;
                int parent_offset = options[options.Length - 2];
                parent_offset = (parent_offset / page_size) * page_size;

                if (ArrayHelper.TruncateArray(ref options2, options, 2))
                {
                  return SelectExecute(ref cmd_out, ref ints_out, ref strs_out, ref bytes_out, ref async_respond,
                    parent_offset, jump, options2, page_size);
                }
              }
              break;
          }
        }
      }
      // Reached after Open, after a target outside the list or after an unknown choice; true is
      // returned though nothing was encoded.
      return true;
    }

    /// <summary>
    /// Same menu and return paths as the native version, but the add targets have no Library row:
    /// Now Playing is row 0 and playlist k is row k+1. Length p shows the menu, p+1 runs a choice
    /// and p+2 applies a target; paths that encode nothing still return true.
    /// </summary>
    bool CreateBrowseAlternateOperations(
      ref int cmd_out, ref int[][] ints_out, ref string[][] strs_out, ref byte[][][] bytes_out, ref bool async_respond,
      ref int offset, ref int jump, int[] options, int page_size,
      int prefix_count, 
      String url, String filename)
    {
      if (options == null)
      {
        int last_offset = 0;
        int total_count = 0;
        String[] strings = null;
        int[] opts = null;

        String title = "Menu";
        if (filename != null) title = filename;

        String[] menu_strings = {
          "Open File",
          "Play File",
          "Play All",
          "Add File To",
          "Add All To"
          };

        int[] menu_opts = new int[menu_strings.Length];
        for (int i = 0; i < menu_opts.Length; i++)
        {
          menu_opts[i] = LISTOPTION.ITEMTYPE.FUNCTION;
        }

        if (MediaController.CreateStringsPage(menu_strings, menu_opts, ref offset, page_size,
          ref last_offset, ref total_count, ref strings, ref opts))
        {
          return ListOption.Encode(ref cmd_out, ref ints_out, ref strs_out, ref bytes_out,
            offset, page_size, last_offset, total_count, jump, options, opts, title, strings);
        }
      }
      else if (options.Length == prefix_count)
      {
        int last_offset = 0;
        int total_count = 0;
        String[] strings = null;
        int[] opts = null;

        String title = "Menu";

        String[] menu_strings = {
          "Open File",
          "Play File",
          "Play All",
          "Add File To",
          "Add All To"
          };

        int[] menu_opts = new int[menu_strings.Length];
        if (filename != null) title = filename;

        for (int i = 0; i < menu_opts.Length; i++)
        {
          menu_opts[i] = LISTOPTION.ITEMTYPE.FUNCTION;
        }

        if (MediaController.CreateStringsPage(menu_strings, menu_opts, ref offset, page_size,
          ref last_offset, ref total_count, ref strings, ref opts))
        {
          return ListOption.Encode(ref cmd_out, ref ints_out, ref strs_out, ref bytes_out,
            offset, page_size, last_offset, total_count, jump, options, opts, title, strings);
        }
      }
      else
      {
        if (options.Length == prefix_count + 1)
        {
          int file_option = options[prefix_count];

          switch (file_option)
          {
            case BROWSEADDITIONALOPTION.OPEN:
              // Open acts only on a non-empty url and encodes nothing.
              if (url != null && url.Length > 0)
              {
                URLHelper.OpenUrl(url);
              }
              break;

            case BROWSEADDITIONALOPTION.PLAY:
              // Plays this file and returns to the folder page holding it, as in the native menu.
              MyMediaController.LoadMedia(url);
              {
                int[] options2 = null;
                int parent_offset = options[options.Length - 2];
                parent_offset = (parent_offset / page_size) * page_size;

                if (ArrayHelper.TruncateArray(ref options2, options, 2))
                {
                  return SelectExecute(ref cmd_out, ref ints_out, ref strs_out, ref bytes_out, ref async_respond,
                    parent_offset, jump, options2, page_size);
                }
              }
              break;

            case BROWSEADDITIONALOPTION.PLAYALL:
              MyMediaController.LoadAllMedia(url);
              {
                int[] options2 = null;
                int parent_offset = options[options.Length - 2];
                parent_offset = (parent_offset / page_size) * page_size;

                if (ArrayHelper.TruncateArray(ref options2, options, 2))
                {
                  return SelectExecute(ref cmd_out, ref ints_out, ref strs_out, ref bytes_out, ref async_respond,
                    parent_offset, jump, options2, page_size);
                }
              }
              break;

            // Target list without a Library row: Now Playing, then the playlists.
            case BROWSEADDITIONALOPTION.ADDTO:
              {
                String title = "Add File To";
                int last_page_ = 0, total_count_ = 0;

                String[] strings = null;
                int[] opts = null;

                String play_string = "Now Playing";

                String[] lists = MyMediaController.GetAllPlayLists(true);

                if (lists == null)
                {
                  strings = new String[] { play_string };
                }
                else
                {
                  strings = new String[lists.Length + 1];
                  strings[0] = play_string;
                  for (int i = 0; i < lists.Length; i++)
                  {
                    strings[i + 1] = lists[i];
                  }
                }

                if (strings != null)
                {
                  opts = new int[strings.Length];
                  for (int i = 0; i < opts.Length; i++)
                  {
                    opts[i] = LISTOPTION.ITEMTYPE.FUNCTION;
                  }
                }

                if (MediaController.CreateStringsPage(strings, opts, ref offset, page_size,
                  ref last_page_, ref total_count_, ref strings, ref opts))
                {
                  return ListOption.Encode(ref cmd_out, ref ints_out, ref strs_out, ref bytes_out,
                    offset, page_size, last_page_, total_count_, jump, options, opts, title, strings);
                }
              }
              break;

            case BROWSEADDITIONALOPTION.ADDALLTO:
              {
                String title = "Add All To";
                int last_page_ = 0, total_count_ = 0;

                String[] strings = null;
                int[] opts = null;

                String play_string = "Now Playing";

                String[] lists = MyMediaController.GetAllPlayLists(true);

                if (lists == null)
                {
                  strings = new String[] { play_string };
                }
                else
                {
                  strings = new String[lists.Length + 1];
                  strings[0] = play_string;
                  for (int i = 0; i < lists.Length; i++)
                  {
                    strings[i + 1] = lists[i];
                  }
                }

                if (strings != null)
                {
                  opts = new int[strings.Length];
                  for (int i = 0; i < opts.Length; i++)
                  {
                    opts[i] = LISTOPTION.ITEMTYPE.FUNCTION;
                  }
                }

                if (MediaController.CreateStringsPage(strings, opts, ref offset, page_size,
                  ref last_page_, ref total_count_, ref strings, ref opts))
                {
                  return ListOption.Encode(ref cmd_out, ref ints_out, ref strs_out, ref bytes_out,
                    offset, page_size, last_page_, total_count_, jump, options, opts, title, strings);
                }
              }
              break;
          }
        }
        else if (options.Length == prefix_count + 2)
        {
          int file_option = options[prefix_count];
          int file_addend = options[prefix_count + 1];

          switch (file_option)
          {
            case BROWSEADDITIONALOPTION.ADDTO:
              // Target 0 is Now Playing; target k from 1 on picks playlist k-1, so 1 picks the
              // first playlist.
              if (file_addend == 0)
              {
                MyMediaController.AddToNowPlaying(url);
              }
              else
              {
                // ADD TO PLAYLIST
                String[] pls = MyMediaController.GetAllPlayLists(true);
                if (pls != null && file_addend >= 1 && file_addend <= (pls.Length))
                {
                  MyMediaController.AddToStaticPlaylist(url, pls[file_addend - 1]);
                }
              }
              {
                int[] options2 = null;
                int parent_offset = options[options.Length - 2];
                parent_offset = (parent_offset / page_size) * page_size;

                if (ArrayHelper.TruncateArray(ref options2, options, 2))
                {
                  return SelectExecute(ref cmd_out, ref ints_out, ref strs_out, ref bytes_out, ref async_respond,
                    parent_offset, jump, options2, page_size);
                }
              }

              break;

            case BROWSEADDITIONALOPTION.ADDALLTO:
              // Same mapping for adding all items; the file menu is then reopened at the page
              // holding the option.
              if (file_addend == 0)
              {
                MyMediaController.AddAllToNowPlaying(url);
              }
              else
              {
                // ADD TO PLAYLIST
                String[] pls = MyMediaController.GetAllPlayLists(true);
                if (pls != null && file_addend >= 1 && file_addend <= (pls.Length))
                {
                  MyMediaController.AddAllToStaticPlaylist(url, pls[file_addend - 1]);
                }
              }
              {
                int[] options2 = null;
                int parent_offset = options[options.Length - 2];
                parent_offset = (parent_offset / page_size) * page_size;

                if (ArrayHelper.TruncateArray(ref options2, options, 2))
                {
                  return SelectExecute(ref cmd_out, ref ints_out, ref strs_out, ref bytes_out, ref async_respond,
                    parent_offset, jump, options2, page_size);
                }
              }
              break;
          }
        }
      }
      // As in the native menu, true is returned even when nothing was encoded.
      return true;
    }

    /// <summary>
    /// Menu for a file that is not media, with one entry that opens the file by its path through
    /// URLHelper. Any path length other than null, p or p+1 goes straight to true, and so do Open
    /// and an unknown choice.
    /// </summary>
    bool CreateFileOperations(
      ref int cmd_out, ref int[][] ints_out, ref string[][] strs_out, ref byte[][][] bytes_out, ref bool async_respond,
      ref int offset, ref int jump, int[] options, int page_size,
      int prefix_count, 
      String url, String filename)
    {
     // A null path shows Open File, titled with the file name when one is given.
     if (options == null)
      {
        int last_offset = 0;
        int total_count = 0;
        String[] strings = null;
        int[] opts = null;

        String title = "Menu";
        if (filename != null) title = filename;

        String[] menu_strings = { "Open File" };

        int[] menu_opts = new int[menu_strings.Length];
        for (int i = 0; i < menu_opts.Length; i++)
        {
          menu_opts[i] = LISTOPTION.ITEMTYPE.FUNCTION;
        }

        if (MediaController.CreateStringsPage(menu_strings, menu_opts, ref offset, page_size,
          ref last_offset, ref total_count, ref strings, ref opts))
        {
          return ListOption.Encode(ref cmd_out, ref ints_out, ref strs_out, ref bytes_out,
            offset, page_size, last_offset, total_count, jump, options, opts, title, strings);
        }
      }
      else if (options.Length == prefix_count)
      {
        int last_offset = 0;
        int total_count = 0;
        String[] strings = null;
        int[] opts = null;

        String title = "Menu";
        if (filename != null) title = filename;

        // When the path ends exactly at the file, the menu shows "Open" under the file's name.
        String[] menu_strings = { "Open" };

        int[] menu_opts = new int[menu_strings.Length];

        for (int i = 0; i < menu_opts.Length; i++)
        {
          menu_opts[i] = LISTOPTION.ITEMTYPE.FUNCTION;

        }

        if (MediaController.CreateStringsPage(menu_strings, menu_opts, ref offset, page_size,
          ref last_offset, ref total_count, ref strings, ref opts))
        {
          return ListOption.Encode(ref cmd_out, ref ints_out, ref strs_out, ref bytes_out,
            offset, page_size, last_offset, total_count, jump, options, opts, title, strings);
        }
      }
      else if (options.Length == prefix_count + 1)
      {
        // Only FILEOPTION.OPEN is handled; the path is opened when it is non-empty.
        int file_option = options[prefix_count];

        switch (file_option)
        {
          case FILEOPTION.OPEN:
            if (url != null && url.Length > 0)
            {
              URLHelper.OpenUrl(url);
            }
            break;
        }
      }
      return true;
    }

    /// <summary>
    /// List and item actions for a playlist that is not static. It uses the same length scheme as
    /// CreateItemOperations, with Load Playlist in place of Play All and no Delete. Add targets put
    /// Now Playing at row 0 and playlist k at row k+1.
    /// </summary>
    bool CreateAutoPlayListOperations(
      ref int cmd_out, ref int[][] ints_out, ref string[][] strs_out, ref byte[][][] bytes_out, ref bool async_respond,
      ref int offset, ref int jump, ref int[] options, int page_size, int prefix_count, IWMPPlaylist pl, String pl_title)
    {
      if (options == null)
      {
        int last_offset = 0;
        int total_count = 0;
        String[] playlist = null;
        int[] playlist_options = null;

        if (pl != null)
        {
          playlist = MediaController.CreatePlayListPage(pl, ref offset, page_size,
              ref last_offset, ref total_count);

          if (playlist != null)
          {
            playlist_options = new int[playlist.Length];
            for (int i = 0; i < playlist.Length; i++)
            {
              if (playlist[i] == null) playlist[i] = String.Empty;
              if (playlist[i].Length == 0) playlist[i] = NA;
              playlist_options[i] = LISTOPTION.ITEMTYPE.MEDIA;
            }
          }
        }

        return ListOption.Encode(ref cmd_out, ref ints_out, ref strs_out, ref bytes_out,
          offset, page_size, last_offset, total_count, jump, options, playlist_options, pl_title, playlist);
      }

      if (options.Length == prefix_count)
      {
        int last_offset = 0;
        int total_count = 0;
        String[] playlist = null;
        int[] playlist_options = null;

        if (pl != null)
        {
          playlist = MediaController.CreatePlayListPage(pl, ref offset, page_size,
            ref last_offset, ref total_count);

          if (playlist != null)
          {
            playlist_options = new int[playlist.Length];
            for (int i = 0; i < playlist.Length; i++)
            {
              if (playlist[i] == null) playlist[i] = String.Empty;
              if (playlist[i].Length == 0) playlist[i] = NA;
              playlist_options[i] = LISTOPTION.ITEMTYPE.MEDIA;
            }
          }
        }

        return ListOption.Encode(ref cmd_out, ref ints_out, ref strs_out, ref bytes_out,
          offset, page_size, last_offset, total_count, jump, options, playlist_options, pl_title, playlist);
      }

      if (options.Length == prefix_count + 1)
      {
        int last_offset = 0;
        int total_count = 0;
        String[] strings = null;
        int[] opts = null;

        String title = "Menu";
        // The item's name becomes the title only for an index below the playlist count.
        if (pl != null && options[prefix_count] < pl.count)
        {
          title = pl[options[prefix_count]].name;
        }

        String[] menu_strings = {
          "Load Playlist",
          "Play File",
          "Add File To",
          "Add All To",
          "Rate",
          "Details"
          };

        int[] menu_opts = {2,2,2,2,2,2};

        if (MediaController.CreateStringsPage(menu_strings, menu_opts, ref offset, page_size,
          ref last_offset, ref total_count, ref strings, ref opts))
        {
          return ListOption.Encode(ref cmd_out, ref ints_out, ref strs_out, ref bytes_out,
            offset, page_size, last_offset, total_count, jump, options, opts, title, strings);
        }
      }

      if (options.Length == prefix_count + 2)
      {
        int item_index = options[prefix_count];
        int item_option = options[prefix_count + 1];

        switch (item_option)
        {
          // Loads the playlist with the flag true and the selected item's index, then reopens the
          // page of the list that holds that item.
          case AUTOPLAYLISTOPTION.LOADLIST:
            if (pl == null) break;
            MyMediaController.LoadMedia(pl, options[prefix_count], true);

            int[] options2 = null;
            int parent_offset = options[options.Length - 2];
            parent_offset = (parent_offset / page_size) * page_size;

            if (ArrayHelper.TruncateArray(ref options2, options, 2))
            {
              return SelectExecute(ref cmd_out, ref ints_out, ref strs_out, ref bytes_out, ref async_respond,
                parent_offset, jump, options2, page_size);
            }
            break;

          case AUTOPLAYLISTOPTION.PLAY:

            if (pl == null) break;
            // Plays just the selected item, with the flag false.
            MyMediaController.LoadMedia(pl, item_index, false);

            int[] options3 = null;
            int parent_offset2 = options[options.Length - 2];
            parent_offset2 = (parent_offset2 / page_size) * page_size;

            if (ArrayHelper.TruncateArray(ref options3, options, 2))
            {
              return SelectExecute(ref cmd_out, ref ints_out, ref strs_out, ref bytes_out, ref async_respond,
                parent_offset2, jump, options3, page_size);
            }
            break;

          // Target list for one item: Now Playing first, then the playlists.
          case AUTOPLAYLISTOPTION.ADDTO:
            {
              String title = "Add File To";
              int last_page_ = 0, total_count_ = 0;

              String[] strings = null;
              int[] opts = null;

              String play_string = "Now Playing";

              String[] lists = MyMediaController.GetAllPlayLists(true);

              if (lists == null)
              {
                strings = new String[] { play_string };
              }
              else
              {
                strings = new String[lists.Length + 1];
                strings[0] = play_string;
                for (int i = 0; i < lists.Length; i++)
                {
                  strings[i + 1] = lists[i];
                }
              }

              if (strings != null)
              {
                opts = new int[strings.Length];
                for (int i = 0; i < opts.Length; i++)
                {
                  opts[i] = LISTOPTION.ITEMTYPE.FUNCTION;
                }
              }

              if (MediaController.CreateStringsPage(strings, opts, ref offset, page_size,
                ref last_page_, ref total_count_, ref strings, ref opts))
              {
                return ListOption.Encode(ref cmd_out, ref ints_out, ref strs_out, ref bytes_out,
                  offset, page_size, last_page_, total_count_, jump, options, opts, title, strings);
              }
            }
            break;

          // Target list for all items, built the same way.
          case AUTOPLAYLISTOPTION.ADDALLTO:
            {
              String title = "Add All To";
              int last_page_ = 0, total_count_ = 0;

              String[] strings = null;
              int[] opts = null;

              String play_string = "Now Playing";

              String[] lists = MyMediaController.GetAllPlayLists(true);

              if (lists == null)
              {
                strings = new String[] { play_string };
              }
              else
              {
                strings = new String[lists.Length + 1];
                strings[0] = play_string;
                for (int i = 0; i < lists.Length; i++)
                {
                  strings[i + 1] = lists[i];
                }
              }

              if (strings != null)
              {
                opts = new int[strings.Length];
                for (int i = 0; i < opts.Length; i++)
                {
                  opts[i] = LISTOPTION.ITEMTYPE.FUNCTION;
                }
              }

              if (MediaController.CreateStringsPage(strings, opts, ref offset, page_size,
                ref last_page_, ref total_count_, ref strings, ref opts))
              {
                return ListOption.Encode(ref cmd_out, ref ints_out, ref strs_out, ref bytes_out,
                  offset, page_size, last_page_, total_count_, jump, options, opts, title, strings);
              }
            }
            break;

          // Rating picker as in CreateItemOperations; a result outside 0 to 5 shows as Unrated.
          case AUTOPLAYLISTOPTION.RATE:
            {
              String title = "Rating";
              bool current_item = false;
              int current_rating = MyMediaController.GetMediaRatingInStars(pl, item_index, ref current_item);

              if (current_rating < 0 || current_rating > 5) current_rating = 0;


              String[] star_strings = {
                                        "Unrated",
                                        "1 Star",
                                        "2 Stars",
                                        "3 Stars",
                                        "4 Stars",
                                        "5 Stars"
                                      };
              title = star_strings[current_rating];

              int[] star_options = new int[star_strings.Length];
              for (int i = 0; i < star_options.Length; i++)
              {
                if (i == current_rating)
                {
                  // CURRENT RATING SELECTED
                  star_options[i] = LISTOPTION.ITEMTYPE.RATING;
                }
                else
                {
                  // NOT CURRENT RATING
                  star_options[i] = LISTOPTION.ITEMTYPE.STARS;
                }
              }

              int last_offset_ = 0;
              int total_count_ = 0;
              String[] strings = null;
              int[] strings_opts = null;


              if (!MediaController.CreateStringsPage(star_strings, star_options, ref offset, page_size,
                ref last_offset_, ref total_count_, ref strings, ref strings_opts))
              {
                break;
              }
              return ListOption.Encode(ref cmd_out, ref ints_out, ref strs_out, ref bytes_out,
                offset, page_size, last_offset_, total_count_, jump, options, strings_opts, title, strings);
            }
          // Details go out as a text screen.
          case AUTOPLAYLISTOPTION.INFO:
            {
              String title = "Details";
              String[] text = MyMediaController.GetMediaDetails(pl, item_index);
              return TextState.Encode(ref cmd_out, ref ints_out, ref strs_out, ref bytes_out,
                  0, text, title);
            }
        }
      }
      else if (options.Length == prefix_count + 3)
      {
        int item_index = options[prefix_count];
        int item_option = options[prefix_count + 1];

        int item_addend = options[prefix_count + 2];

        switch (item_option)
        {
          // Target 0 is Now Playing; target k from 1 on is playlist k-1, looked up again in
          // GetAllPlayLists(true).
          case AUTOPLAYLISTOPTION.ADDTO:
            if (item_addend == 0)
            {
              MyMediaController.AddToNowPlaying(pl, item_index);
            }
            else
            {
              // ADD TO PLAYLIST
              String[] pls = MyMediaController.GetAllPlayLists(true);
              if (pls != null && item_addend >= 1 && item_addend <= pls.Length)
              {
                MyMediaController.AddToStaticPlaylist(pl, item_index, pls[item_addend - 1]);
              }
            }

            int[] options2 = null;
            // The option value sets the page of the item menu that is reopened.
            int parent_offset = options[options.Length - 2];
            parent_offset = (parent_offset / page_size) * page_size;

            if (ArrayHelper.TruncateArray(ref options2, options, 2))
            {
              return SelectExecute(ref cmd_out, ref ints_out, ref strs_out, ref bytes_out, ref async_respond,
                parent_offset, jump, options2, page_size);
            }
            break;

          case AUTOPLAYLISTOPTION.ADDALLTO:
            if (item_addend == 0)
            {
              MyMediaController.AddAllToNowPlaying(pl);
            }
            else
            {
              // ADD TO PLAYLIST
              String[] pls = MyMediaController.GetAllPlayLists(true);
              if (pls != null && item_addend >= 1 && item_addend <= pls.Length)
              {
                MyMediaController.AddAllToStaticPlaylist(pl, pls[item_addend - 1]);
              }
            }

            int[] options6 = null;
            int parent_offset2 = options[options.Length - 2];
            parent_offset2 = (parent_offset2 / page_size) * page_size;

            if (ArrayHelper.TruncateArray(ref options6, options, 2))
            {
              return SelectExecute(ref cmd_out, ref ints_out, ref strs_out, ref bytes_out, ref async_respond,
                parent_offset2, jump, options6, page_size);
            }
            break;

          case AUTOPLAYLISTOPTION.RATE:
            {
              // Sets the rating, then cuts one element to return to the rating picker at the page
              // holding the new level.
              MyMediaController.SetMediaRatingInStars(pl, item_index, item_addend);

              int[] options7 = null;

              int parent_offset3 = options[options.Length - 1];
              parent_offset3 = (parent_offset3 / page_size) * page_size;

              if (ArrayHelper.TruncateArray(ref options7, options, 1))
              {
                return SelectExecute(ref cmd_out, ref ints_out, ref strs_out, ref bytes_out, ref async_respond,
                parent_offset3, jump, options7, page_size);
              }
            }
            break;
        }
      }

      return false;
    }

    /// <summary>
    /// Like the auto version, but the item menu adds Move, Remove and Remove All. Move opens the
    /// playlist itself as a list of destinations; the picked position comes back as the target and
    /// the item is moved there.
    /// </summary>
    bool CreateStaticPlayListOperations(
      ref int cmd_out, ref int[][] ints_out, ref string[][] strs_out, ref byte[][][] bytes_out, ref bool async_respond,
      ref int offset, ref int jump, ref int[] options, int page_size, int prefix_count, IWMPPlaylist pl, String pl_title)
    {
      if (options == null)
      {
        int last_offset = 0;
        int total_count = 0;
        String[] playlist = null;
        int[] playlist_options = null;

        if (pl != null)
        {
          playlist = MediaController.CreatePlayListPage(pl, ref offset, page_size,
              ref last_offset, ref total_count);

          if (playlist != null)
          {
            playlist_options = new int[playlist.Length];
            for (int i = 0; i < playlist.Length; i++)
            {
              if (playlist[i] == null) playlist[i] = String.Empty;
              if (playlist[i].Length == 0) playlist[i] = NA;
              playlist_options[i] = LISTOPTION.ITEMTYPE.MEDIA;
            }
          }
        }

        return ListOption.Encode(ref cmd_out, ref ints_out, ref strs_out, ref bytes_out,
          offset, page_size, last_offset, total_count, jump, options, playlist_options, pl_title, playlist);
      }

      if (options.Length == prefix_count)
      {
        int last_offset = 0;
        int total_count = 0;
        String[] playlist = null;
        int[] playlist_options = null;

        if (pl != null)
        {
          playlist = MediaController.CreatePlayListPage(pl, ref offset, page_size,
            ref last_offset, ref total_count);

          if (playlist != null)
          {
            playlist_options = new int[playlist.Length];
            for (int i = 0; i < playlist.Length; i++)
            {
              if (playlist[i] == null) playlist[i] = String.Empty;
              if (playlist[i].Length == 0) playlist[i] = NA;
              playlist_options[i] = LISTOPTION.ITEMTYPE.MEDIA;
            }
          }
        }

        return ListOption.Encode(ref cmd_out, ref ints_out, ref strs_out, ref bytes_out,
          offset, page_size, last_offset, total_count, jump, options, playlist_options, pl_title, playlist);
      }

      if (options.Length == prefix_count + 1)
      {
        int last_offset = 0;
        int total_count = 0;
        String[] strings = null;
        int[] opts = null;

        String title = "Menu";
        // The item's name becomes the title only for an index below the playlist count.
        if (pl != null && options[prefix_count] < pl.count)
        {
          title = pl[options[prefix_count]].name;
        }

        String[] menu_strings = {
          "Load Playlist",
          "Play File",
          "Add File To",
          "Add All To",
          "Move",
          "Rate",
          "Remove",
          "Remove All",
          "Details"
          };

        int[] menu_opts = { 2, 2, 2, 2, 2, 2, 2, 2, 2 };

        if (MediaController.CreateStringsPage(menu_strings, menu_opts, ref offset, page_size,
          ref last_offset, ref total_count, ref strings, ref opts))
        {
          return ListOption.Encode(ref cmd_out, ref ints_out, ref strs_out, ref bytes_out,
            offset, page_size, last_offset, total_count, jump, options, opts, title, strings);
        }
      }

      if (options.Length == prefix_count + 2)
      {
        int item_index = options[prefix_count];
        int item_option = options[prefix_count + 1];

        switch (item_option)
        {
          case STATICPLAYLISTOPTION.LOADLIST:
            if (pl == null) break;
            // Loads the playlist with the flag true and the item index, then reopens the page
            // holding the item.
            MyMediaController.LoadMedia(pl, options[prefix_count], true);

            int[] options2 = null;
            int parent_offset = options[options.Length - 2];
            parent_offset = (parent_offset / page_size) * page_size;

            if (ArrayHelper.TruncateArray(ref options2, options, 2))
            {
              return SelectExecute(ref cmd_out, ref ints_out, ref strs_out, ref bytes_out, ref async_respond,
                parent_offset, jump, options2, page_size);
            }
            break;

          case STATICPLAYLISTOPTION.PLAY:

            if (pl == null) break;
            // Plays only the selected item.
            MyMediaController.LoadMedia(pl, item_index, false);

            int[] options3 = null;
            int parent_offset2 = options[options.Length - 2];
            parent_offset2 = (parent_offset2 / page_size) * page_size;

            if (ArrayHelper.TruncateArray(ref options3, options, 2))
            {
              return SelectExecute(ref cmd_out, ref ints_out, ref strs_out, ref bytes_out, ref async_respond,
                parent_offset2, jump, options3, page_size);
            }
            break;

          // Add All To targets: Now Playing at row 0, then the playlists.
          case STATICPLAYLISTOPTION.ADDALLTO:
            {
              String title = "Add All To";
              int last_page_ = 0, total_count_ = 0;

              String[] strings = null;
              int[] opts = null;

              String play_string = "Now Playing";

              String[] lists = MyMediaController.GetAllPlayLists(true);

              if (lists == null)
              {
                strings = new String[] { play_string };
              }
              else
              {
                strings = new String[lists.Length + 1];
                strings[0] = play_string;
                for (int i = 0; i < lists.Length; i++)
                {
                  strings[i + 1] = lists[i];
                }
              }

              if (strings != null)
              {
                opts = new int[strings.Length];
                for (int i = 0; i < opts.Length; i++)
                {
                  opts[i] = LISTOPTION.ITEMTYPE.FUNCTION;
                }
              }

              if (MediaController.CreateStringsPage(strings, opts, ref offset, page_size,
                ref last_page_, ref total_count_, ref strings, ref opts))
              {
                return ListOption.Encode(ref cmd_out, ref ints_out, ref strs_out, ref bytes_out,
                  offset, page_size, last_page_, total_count_, jump, options, opts, title, strings);
              }
            }
            break;

          // Add File To targets, built the same way.
          case STATICPLAYLISTOPTION.ADDTO:
            {
              String title = "Add File To";
              int last_page_ = 0, total_count_ = 0;

              String[] strings = null;
              int[] opts = null;

              String play_string = "Now Playing";

              String[] lists = MyMediaController.GetAllPlayLists(true);

              if (lists == null)
              {
                strings = new String[] { play_string };
              }
              else
              {
                strings = new String[lists.Length + 1];
                strings[0] = play_string;
                for (int i = 0; i < lists.Length; i++)
                {
                  strings[i + 1] = lists[i];
                }
              }

              if (strings != null)
              {
                opts = new int[strings.Length];
                for (int i = 0; i < opts.Length; i++)
                {
                  opts[i] = LISTOPTION.ITEMTYPE.FUNCTION;
                }
              }

              if (MediaController.CreateStringsPage(strings, opts, ref offset, page_size,
                ref last_page_, ref total_count_, ref strings, ref opts))
              {
                return ListOption.Encode(ref cmd_out, ref ints_out, ref strs_out, ref bytes_out,
                  offset, page_size, last_page_, total_count_, jump, options, opts, title, strings);
              }
            }
            break;

          // Destinations are the playlist's own rows, typed FUNCTION, so the position the client
          // picks becomes options[p+2].
          case STATICPLAYLISTOPTION.MOVE:
            {
              String title = "Move To";
              int last_page_ = 0, total_count_ = 0;

              String[] strings = null;
              int[] opts = null;

              if (pl != null)
              {
                strings = MediaController.CreatePlayListPage(pl, ref offset, page_size,
                    ref last_page_, ref total_count_);

                if (strings != null)
                {
                  opts = new int[strings.Length];
                  for (int i = 0; i < strings.Length; i++)
                  {
                    if (strings[i] == null) strings[i] = String.Empty;
                    if (strings[i].Length == 0) strings[i] = NA;
                    opts[i] = LISTOPTION.ITEMTYPE.FUNCTION;
                  }
                }
              }

              return ListOption.Encode(ref cmd_out, ref ints_out, ref strs_out, ref bytes_out,
                offset, page_size, last_page_, total_count_, jump, options, opts, title, strings);
            }

          // Rating picker; the current level is marked RATING and used as the title.
          case STATICPLAYLISTOPTION.RATE:
            {
              String title = "Rating";
              bool current_item = false;
              int current_rating = MyMediaController.GetMediaRatingInStars(pl, item_index, ref current_item);

              if (current_rating < 0 || current_rating > 5) current_rating = 0;


              String[] star_strings = {
                                        "Unrated",
                                        "1 Star",
                                        "2 Stars",
                                        "3 Stars",
                                        "4 Stars",
                                        "5 Stars"
                                      };
              title = star_strings[current_rating];

              int[] star_options = new int[star_strings.Length];
              for (int i = 0; i < star_options.Length; i++)
              {
                if (i == current_rating)
                {
                  // CURRENT RATING SELECTED
                  star_options[i] = LISTOPTION.ITEMTYPE.RATING;
                }
                else
                {
                  // NOT CURRENT RATING
                  star_options[i] = LISTOPTION.ITEMTYPE.STARS;
                }
              }

              int last_offset_ = 0;
              int total_count_ = 0;
              String[] strings = null;
              int[] strings_opts = null;


              if (!MediaController.CreateStringsPage(star_strings, star_options, ref offset, page_size,
                ref last_offset_, ref total_count_, ref strings, ref strings_opts))
              {
                break;
              }
              return ListOption.Encode(ref cmd_out, ref ints_out, ref strs_out, ref bytes_out,
                offset, page_size, last_offset_, total_count_, jump, options, strings_opts, title, strings);
            }

          // Removes one item and reopens the playlist from offset 0, since later items have moved
          // up.
          case STATICPLAYLISTOPTION.REMOVE:
            if (pl == null) break;
            MyMediaController.RemoveMedia(pl, item_index);

            int[] options4 = null;

            if (ArrayHelper.TruncateArray(ref options4, options, 2))
            {
              return SelectExecute(ref cmd_out, ref ints_out, ref strs_out, ref bytes_out, ref async_respond,
                0, jump, options4, page_size);
            }
            break;

          // Empties the playlist; the list reopened afterwards starts at offset 0.
          case STATICPLAYLISTOPTION.REMOVEALL:
            if (pl == null) break;
            MyMediaController.RemoveAllMedia(pl);

            int[] options5 = null;

            if (ArrayHelper.TruncateArray(ref options5, options, 2))
            {
              return SelectExecute(ref cmd_out, ref ints_out, ref strs_out, ref bytes_out, ref async_respond,
                0, jump, options5, page_size);
            }
            break;

          case STATICPLAYLISTOPTION.INFO:
            {
              String title = "Details";
              String[] text = MyMediaController.GetMediaDetails(pl, item_index);
              return TextState.Encode(ref cmd_out, ref ints_out, ref strs_out, ref bytes_out,
                  0, text, title);
            }
        }
      }
      else if (options.Length == prefix_count + 3)
      {
        int item_index = options[prefix_count];
        int item_option = options[prefix_count + 1];

        int item_addend = options[prefix_count + 2];

        switch (item_option)
        {
          case STATICPLAYLISTOPTION.ADDTO:
            // Target 0 is Now Playing; target k from 1 on is playlist k-1.
            if (item_addend == 0)
            {
              MyMediaController.AddToNowPlaying(pl, item_index);
            }
            else
            {
              // ADD TO PLAYLIST
              String[] pls = MyMediaController.GetAllPlayLists(true);
              if (pls != null && item_addend >= 1 && item_addend <= pls.Length)
              {
                MyMediaController.AddToStaticPlaylist(pl, item_index, pls[item_addend - 1]);
              }
            }

            int[] options2 = null;
            int parent_offset = options[options.Length - 2];
            parent_offset = (parent_offset / page_size) * page_size;

            if (ArrayHelper.TruncateArray(ref options2, options, 2))
            {
              return SelectExecute(ref cmd_out, ref ints_out, ref strs_out, ref bytes_out, ref async_respond,
                parent_offset, jump, options2, page_size);
            }
            break;

          case STATICPLAYLISTOPTION.ADDALLTO:
            // Same mapping for adding every item.
            if (item_addend == 0)
            {
              MyMediaController.AddAllToNowPlaying(pl);
            }
            else
            {
              // ADD TO PLAYLIST
              String[] pls = MyMediaController.GetAllPlayLists(true);
              if (pls != null && item_addend >= 1 && item_addend <= pls.Length)
              {
                MyMediaController.AddAllToStaticPlaylist(pl, pls[item_addend - 1]);
              }
            }

            int[] options6 = null;
            int parent_offset2 = options[options.Length - 2];
            parent_offset2 = (parent_offset2 / page_size) * page_size;

            if (ArrayHelper.TruncateArray(ref options6, options, 2))
            {
              return SelectExecute(ref cmd_out, ref ints_out, ref strs_out, ref bytes_out, ref async_respond,
                parent_offset2, jump, options6, page_size);
            }
            break;

          case STATICPLAYLISTOPTION.MOVE:
            {
              // Moves item_index to the picked position, then cuts three elements to go back to
              // the playlist from its first page.
              MyMediaController.MoveMediaInPlayList(pl, item_index, item_addend);

              int[] options7 = null;

              if (ArrayHelper.TruncateArray(ref options7, options, 3))
              {
                return SelectExecute(ref cmd_out, ref ints_out, ref strs_out, ref bytes_out, ref async_respond,
                  0, jump, options7, page_size);
              }
            }
            break;

          case STATICPLAYLISTOPTION.RATE:
            {
              // Sets the rating and returns to the picker at the page holding the new level.
              MyMediaController.SetMediaRatingInStars(pl, item_index, item_addend);

              int[] options8 = null;

              int parent_offset3 = options[options.Length - 1];
              parent_offset3 = (parent_offset3 / page_size) * page_size;

              if (ArrayHelper.TruncateArray(ref options8, options, 1))
              {
                return SelectExecute(ref cmd_out, ref ints_out, ref strs_out, ref bytes_out, ref async_respond,
                parent_offset3, jump, options8, page_size);
              }
            }
            break;
        }
      }

      return false;
    }

    /// <summary>
    /// The current playlist with item actions. The length scheme matches the other playlist
    /// helpers, but the add targets list only playlists, with no Now Playing row, so the target is
    /// a direct index into GetAllPlayLists(true).
    /// </summary>
    bool CreateNowPlayingOperations(
      ref int cmd_out, ref int[][] ints_out, ref string[][] strs_out, ref byte[][][] bytes_out, ref bool async_respond,
      ref int offset, ref int jump, ref int[] options, int page_size, int prefix_count, IWMPPlaylist pl, String pl_title)
    {
      if (options == null)
      {
        int last_offset = 0;
        int total_count = 0;
        String[] playlist = null;
        int[] playlist_options = null;

        if (pl != null)
        {
          playlist = MediaController.CreatePlayListPage(pl, ref offset, page_size,
              ref last_offset, ref total_count);

          if (playlist != null)
          {
            playlist_options = new int[playlist.Length];
            for (int i = 0; i < playlist.Length; i++)
            {
              if (playlist[i] == null) playlist[i] = String.Empty;
              if (playlist[i].Length == 0) playlist[i] = NA;
              playlist_options[i] = LISTOPTION.ITEMTYPE.MEDIA;
            }
          }
        }

        return ListOption.Encode(ref cmd_out, ref ints_out, ref strs_out, ref bytes_out,
          offset, page_size, last_offset, total_count, jump, options, playlist_options, pl_title, playlist);
      }

      if (options.Length == prefix_count)
      {
        int last_offset = 0;
        int total_count = 0;
        String[] playlist = null;
        int[] playlist_options = null;

        if (pl != null)
        {
          playlist = MediaController.CreatePlayListPage(pl, ref offset, page_size,
            ref last_offset, ref total_count);

          if (playlist != null)
          {
            playlist_options = new int[playlist.Length];
            for (int i = 0; i < playlist.Length; i++)
            {
              if (playlist[i] == null) playlist[i] = String.Empty;
              if (playlist[i].Length == 0) playlist[i] = NA;
              playlist_options[i] = LISTOPTION.ITEMTYPE.MEDIA;
            }
          }
        }

        return ListOption.Encode(ref cmd_out, ref ints_out, ref strs_out, ref bytes_out,
          offset, page_size, last_offset, total_count, jump, options, playlist_options, pl_title, playlist);
      }

      if (options.Length == prefix_count + 1)
      {
        int last_offset = 0;
        int total_count = 0;
        String[] strings = null;
        int[] opts = null;

        String title = "Menu";
        // The item's name becomes the title only for an index below the playlist count.
        if (pl != null && options[prefix_count] < pl.count)
        {
          title = pl[options[prefix_count]].name;
        }

        String[] menu_strings = {
          "Play File",
          "Add File To",
          "Add All To",
          "Move",
          "Rate",
          "Remove",
          "Remove All",
          "Details"
          };

        int[] menu_opts = { 2, 2, 2, 2, 2, 2, 2, 2 };

        if (MediaController.CreateStringsPage(menu_strings, menu_opts, ref offset, page_size,
          ref last_offset, ref total_count, ref strings, ref opts))
        {
          return ListOption.Encode(ref cmd_out, ref ints_out, ref strs_out, ref bytes_out,
            offset, page_size, last_offset, total_count, jump, options, opts, title, strings);
        }
      }

      if (options.Length == prefix_count + 2)
      {
        int item_index = options[prefix_count];
        int item_option = options[prefix_count + 1];

        switch (item_option)
        {
          case NOWPLAYINGOPTION.PLAY:
            if (pl == null) break;
            // Only the index is passed to LoadMedia; pl is checked for null but not handed over.
            MyMediaController.LoadMedia(item_index);

            int[] options2 = null;
            int parent_offset = options[options.Length - 2];
            parent_offset = (parent_offset / page_size) * page_size;

            if (ArrayHelper.TruncateArray(ref options2, options, 2))
            {
              return SelectExecute(ref cmd_out, ref ints_out, ref strs_out, ref bytes_out, ref async_respond,
                parent_offset, jump, options2, page_size);
            }
            break;

          case NOWPLAYINGOPTION.ADDALLTO:
            {
              String title = "Add All To";
              int last_page_ = 0, total_count_ = 0;

              String[] strings = null;
              int[] opts = null;

              String[] lists = MyMediaController.GetAllPlayLists(true);

              // With no Now Playing row, no playlists leaves strings null, and it is passed to the
              // pager as null.
              strings = lists;

              if (strings != null)
              {
                opts = new int[strings.Length];
                for (int i = 0; i < opts.Length; i++)
                {
                  opts[i] = LISTOPTION.ITEMTYPE.FUNCTION;
                }
              }

              if (MediaController.CreateStringsPage(strings, opts, ref offset, page_size,
                ref last_page_, ref total_count_, ref strings, ref opts))
              {
                return ListOption.Encode(ref cmd_out, ref ints_out, ref strs_out, ref bytes_out,
                  offset, page_size, last_page_, total_count_, jump, options, opts, title, strings);
              }
            }
            break;

          case NOWPLAYINGOPTION.ADDTO:
            {
              String title = "Add File To";
              int last_page_ = 0, total_count_ = 0;

              String[] strings = null;
              int[] opts = null;

              // Targets for one item are only the playlists, so row k is playlist k.
              String[] lists = MyMediaController.GetAllPlayLists(true);

              strings = lists;

              if (strings != null)
              {
                opts = new int[strings.Length];
                for (int i = 0; i < opts.Length; i++)
                {
                  opts[i] = LISTOPTION.ITEMTYPE.FUNCTION;
                }
              }

              if (MediaController.CreateStringsPage(strings, opts, ref offset, page_size,
                ref last_page_, ref total_count_, ref strings, ref opts))
              {
                return ListOption.Encode(ref cmd_out, ref ints_out, ref strs_out, ref bytes_out,
                  offset, page_size, last_page_, total_count_, jump, options, opts, title, strings);
              }
            }
            break;

          // Destinations are the current playlist's own rows, typed FUNCTION.
          case NOWPLAYINGOPTION.MOVE:
            {
              String title = "Move To";
              int last_page_ = 0, total_count_ = 0;

              String[] strings = null;
              int[] opts = null;

              if (pl != null)
              {
                strings = MediaController.CreatePlayListPage(pl, ref offset, page_size,
                    ref last_page_, ref total_count_);

                if (strings != null)
                {
                  opts = new int[strings.Length];
                  for (int i = 0; i < strings.Length; i++)
                  {
                    if (strings[i] == null) strings[i] = String.Empty;
                    if (strings[i].Length == 0) strings[i] = NA;
                    opts[i] = LISTOPTION.ITEMTYPE.FUNCTION;
                  }
                }
              }

              return ListOption.Encode(ref cmd_out, ref ints_out, ref strs_out, ref bytes_out,
                offset, page_size, last_page_, total_count_, jump, options, opts, title, strings);
            }

          // Rating picker as in the other helpers.
          case NOWPLAYINGOPTION.RATE:
            {
              String title = "Rating";
              bool current_item = false;
              int current_rating = MyMediaController.GetMediaRatingInStars(pl, item_index, ref current_item);

              if (current_rating < 0 || current_rating > 5) current_rating = 0;


              String[] star_strings = {
                                        "Unrated",
                                        "1 Star",
                                        "2 Stars",
                                        "3 Stars",
                                        "4 Stars",
                                        "5 Stars"
                                      };
              title = star_strings[current_rating];

              int[] star_options = new int[star_strings.Length];
              for (int i = 0; i < star_options.Length; i++)
              {
                if (i == current_rating)
                {
                  // CURRENT RATING SELECTED
                  star_options[i] = LISTOPTION.ITEMTYPE.RATING;
                }
                else
                {
                  // NOT CURRENT RATING
                  star_options[i] = LISTOPTION.ITEMTYPE.STARS;
                }
              }

              int last_offset_ = 0;
              int total_count_ = 0;
              String[] strings = null;
              int[] strings_opts = null;


              if (!MediaController.CreateStringsPage(star_strings, star_options, ref offset, page_size,
                ref last_offset_, ref total_count_, ref strings, ref strings_opts))
              {
                break;
              }
              return ListOption.Encode(ref cmd_out, ref ints_out, ref strs_out, ref bytes_out,
                offset, page_size, last_offset_, total_count_, jump, options, strings_opts, title, strings);
            }

          // Removes the item and reopens the list from offset 0, since positions after it have
          // moved.
          case NOWPLAYINGOPTION.REMOVE:
            if (pl == null) break;
            MyMediaController.RemoveMedia(pl, item_index);

            int[] options3 = null;

            if (ArrayHelper.TruncateArray(ref options3, options, 2))
            {
              return SelectExecute(ref cmd_out, ref ints_out, ref strs_out, ref bytes_out, ref async_respond,
                0, jump, options3, page_size);
            }
            break;

          // Clears the current playlist and reopens it from offset 0.
          case NOWPLAYINGOPTION.REMOVEALL:
            if (pl == null) break;
            MyMediaController.RemoveAllMedia(pl);

            int[] options4 = null;

            if (ArrayHelper.TruncateArray(ref options4, options, 2))
            {
              return SelectExecute(ref cmd_out, ref ints_out, ref strs_out, ref bytes_out, ref async_respond,
                0, jump, options4, page_size);
            }
            break;

          case NOWPLAYINGOPTION.INFO:
            {
              String title = "Details";
              String[] text = MyMediaController.GetMediaDetails(pl, item_index);
              return TextState.Encode(ref cmd_out, ref ints_out, ref strs_out, ref bytes_out,
                  0, text, title);
            }
        }
      }
      else if (options.Length == prefix_count + 3)
      {
        int item_index = options[prefix_count];
        int item_option = options[prefix_count + 1];

        int item_addend = options[prefix_count + 2];

        switch (item_option)
        {
          // Target k picks playlist k directly, so 0 is the first playlist, because no Now Playing
          // row comes before them.
          case NOWPLAYINGOPTION.ADDTO:
            {
              String[] pls = MyMediaController.GetAllPlayLists(true);
              if (pls != null && item_addend >= 0 && item_addend < pls.Length)
              {
                MyMediaController.AddToStaticPlaylist(pl, item_index, pls[item_addend ]);
              }
            }

            int[] options2 = null;
            int parent_offset = options[options.Length - 2];
            parent_offset = (parent_offset / page_size) * page_size;

            if (ArrayHelper.TruncateArray(ref options2, options, 2))
            {
              return SelectExecute(ref cmd_out, ref ints_out, ref strs_out, ref bytes_out, ref async_respond,
                parent_offset, jump, options2, page_size);
            }
            break;

          case NOWPLAYINGOPTION.ADDALLTO:
            {
              String[] pls = MyMediaController.GetAllPlayLists(true);
              // Same direct index for adding every item; a target outside the list adds nothing.
              if (pls != null && item_addend >= 0 && item_addend < pls.Length)
              {
                MyMediaController.AddAllToStaticPlaylist(pl, pls[item_addend]);
              }
            }

            int[] options6 = null;
            int parent_offset2 = options[options.Length - 2];
            parent_offset2 = (parent_offset2 / page_size) * page_size;

            if (ArrayHelper.TruncateArray(ref options6, options, 2))
            {
              return SelectExecute(ref cmd_out, ref ints_out, ref strs_out, ref bytes_out, ref async_respond,
                parent_offset2, jump, options6, page_size);
            }
            break;

          case NOWPLAYINGOPTION.MOVE:
            {
              // Moves the item to the picked position, then goes back to the list from its first
              // page by cutting three elements.
              MyMediaController.MoveMediaInPlayList(pl, item_index, item_addend);

              int[] options7 = null;

              if (ArrayHelper.TruncateArray(ref options7, options, 3))
              {
                return SelectExecute(ref cmd_out, ref ints_out, ref strs_out, ref bytes_out, ref async_respond,
                  0, jump, options7, page_size);
              }
            }
            break;

          case NOWPLAYINGOPTION.RATE:
            {
              // Sets the rating, then returns to the picker at the page holding the new level.
              MyMediaController.SetMediaRatingInStars(pl, item_index, item_addend);

              int[] options8 = null;

              int parent_offset3 = options[options.Length - 1];
              parent_offset3 = (parent_offset3 / page_size) * page_size;

              if (ArrayHelper.TruncateArray(ref options8, options, 1))
              {
                return SelectExecute(ref cmd_out, ref ints_out, ref strs_out, ref bytes_out, ref async_respond,
                parent_offset3, jump, options8, page_size);
              }
            }
            break;
        }
      }

      return false;
    }
  }
}
