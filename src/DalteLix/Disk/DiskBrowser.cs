using System;
using System.IO;
using BlueLink.Event.Socket;

namespace DalteLix.Disk
{
	public class DiskBrowser
	{
		public DiskBrowser(){}

		/// <summary>
		/// Returns the last segment, split at backslashes and at the system's separator. For
		/// example, "C:\music\a.mp3" gives "a.mp3". The result is empty for null or empty input,
		/// input without a separator, or a trailing separator.
		/// </summary>
		public static string GetFileName( string url )
		{
			if( url == null )
				return string.Empty;

			if( url.Length == 0 )
				return string.Empty;

			string[] toks = url.Split( '\\', Path.DirectorySeparatorChar );

			if( toks == null )
				return string.Empty;

			if( toks.Length <= 1 )
				return string.Empty;

			if( toks[ toks.Length - 1 ] == null )
				return string.Empty;

			return toks[ toks.Length - 1 ];
		}

		/// <summary>
		/// Returns one page of a listing. A null or empty path lists the logical drives under the
		/// title "Drives". An existing directory lists its subdirectories first, then its files.
		/// list_size is the full count and data_size is the page length. An out-of-range offset is
		/// reset to 0. Returns null for an empty listing, a missing path or any exception.
		/// </summary>
		public static string[] CreateDiskPage( string path, ref int offset, int pagesize, ref int data_size, ref int list_size, ref string title )
		{
            data_size = 0;
            list_size = 0;
            title = "";

            try
            {
                if( path == null )
                {
                    title = "Drives";
                    string[] pc_list = Directory.GetLogicalDrives();
                    if( pc_list == null )
                        return null;

                    list_size = pc_list.Length;
                    if( list_size == 0 )
                    {
                        offset = 0;
                        return null;
                    }
                    if( offset < 0 || offset >= pc_list.Length )
                    {
                        offset = 0;
                    }
                    // For example, with 7 entries, offset 5 and pagesize 4, 5+4 exceeds 7, so
                    // data_size = 2.
                    if( (offset + pagesize) <= pc_list.Length )
                    {
                        data_size = pagesize;
                    }
                    else
                    {
                        data_size = pc_list.Length - offset;
                    }
                    // A zero pagesize gives null. A negative one makes the array allocation throw,
                    // which is caught and also gives null.
                    if( data_size == 0 )
                        return null;

                    string[] res = new string[data_size];
                    for( int i=0; i<data_size; i++ )
                    {
                        res[i] = pc_list[offset + i];
                    }
                    return res;
                }
                else if( path.Length == 0 )
                {
                    title = "Drives";
                    string[] pc_list = Directory.GetLogicalDrives();
                    if( pc_list == null )
                        return null;

                    list_size = pc_list.Length;
                    if( list_size == 0 )
                    {
                        offset = 0;
                        return null;
                    }
                    if( offset < 0 || offset >= pc_list.Length )
                    {
                        offset = 0;
                    }
                    if( (offset + pagesize) <= pc_list.Length )
                    {
                        data_size = pagesize;
                    }
                    else
                    {
                        data_size = pc_list.Length - offset;
                    }
                    if( data_size == 0 )
                        return null;

                    string[] res = new string[data_size];
                    for( int i=0; i<data_size; i++ )
                    {
                        res[i] = pc_list[offset + i];
                    }
                    return res;
                }
                else if( Directory.Exists( path ) )
                {
                    title = "";
                    // The title is the last path segment. For a path ending in a backslash, such
                    // as "C:\", that segment is empty, so the one before it ("C:") is used.
                    string[] toks = path.Split( '\\', Path.DirectorySeparatorChar );
                    if( toks != null )
                    {
                        if( toks.Length > 0 )
                        {
                            if( toks[toks.Length - 1] != null )
                            {
                                title = toks[toks.Length - 1];
                                if( title.Length == 0 )
                                {
                                    if( toks.Length >= 2 )
                                    {
                                        if( toks[toks.Length - 2] != null )
                                        {
                                            title = toks[toks.Length - 2];
                                        }
                                    }
                                }
                            }
                        }
                    }
                    // The combined index treats index < dir_num as a directory and anything else
                    // as the file at index - dir_num. BuildPath decodes indexes the same way, so
                    // both orders must stay in step.
                    string[]	dir_list = Directory.GetDirectories( path ); 
                    string[]	file_list = Directory.GetFiles( path );
                    int			list_num = 0;
                    int			dir_num = 0;
                    if( dir_list != null )
                    {
                        dir_num = dir_list.Length;
                        list_num = list_num + dir_list.Length;
                    }
                    if( file_list != null )
                    {
                        list_num = list_num + file_list.Length;
                    }
                    list_size = list_num;
                    if( list_size == 0 )
                    {
                        offset = 0;
                        return null;
                    }

                    if( offset < 0 || offset >= list_num )
                    {
                        offset = 0;
                    }
                    if( (offset + pagesize) <= list_num )
                    {
                        data_size = pagesize;
                    }
                    else
                    {
                        data_size = list_num - offset;
                    }
	                if( data_size == 0 )
                        return null;

                    string[]	res = new string[data_size];
                    for( int i=0; i<data_size; i++ )
                    {
                        if( (offset + i) < (dir_num) )
                        {
                            res[i] = dir_list[offset + i];
                        }
                        else
                        {
                            res[i] = file_list[offset + i - dir_num];
                        }
                        if( res[i] != null )
                        {
                            // Reduces each entry to its bare name and appends a backslash to
                            // directories. For example, "C:\music\rock" becomes "rock\".
                            string[] toks1 = res[i].Split( ':' );
                            if( toks1 != null )
                            {
                                if( toks1.Length > 0 )
                                {
                                    if( toks1[toks1.Length - 1] != null )
                                    {
                                        string[] toks2 = toks1[toks1.Length - 1].Split( '\\', Path.DirectorySeparatorChar );
                                        if( toks2 != null )
                                        {
                                            if( toks2.Length > 0 )
                                            {
                                                if( toks2[toks2.Length - 1] != null )
                                                {
                                                    res[i] = toks2[toks2.Length - 1];
                                                    if( (offset + i) < (dir_num ) )
                                                    {
                                                        res[i] = res[i] + "\\";
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                    return res;
                }
                return null;
            }
            catch( Exception e )
            {
                return null;
            }
		}

		/// <summary>
		/// Turns page indexes into a path. options[prefix_len] picks a logical drive, and each
		/// later entry picks from its folder in CreateDiskPage order. For example, {0, 2, 5} with
		/// prefix_len 0 picks the first drive, then its third entry, then that folder's sixth
		/// entry. Entries before prefix_len are ignored.
		/// </summary>
		public static bool BuildPath( int[] options, int prefix_len, ref bool is_file, ref int file_path_len, ref string path )
		{
            if( options == null )
                return false;

            if( options.Length == 0 )
                return false;

            if( (prefix_len < 0) || ( prefix_len >= options.Length ) )
                return false;

            int     drive = options[prefix_len];

            try
            {
                string[] pc_list = Directory.GetLogicalDrives();
                if( pc_list == null )
                    return false;

                if( (drive < 0) || (drive >= pc_list.Length) )
                    return false;

                // With only a drive index, the drive root is returned as a folder.
                if( options.Length == (prefix_len + 1) )
                {
                    path = pc_list[drive];
                    is_file = false;
                    return true;
                }

                bool found = BuildPath( pc_list[drive], options, prefix_len + 1, ref is_file, ref file_path_len, ref path );
                // The inner count covers only the indexes after the drive, so one is added for the
                // drive index itself.
                if( found && is_file )
                {
                    file_path_len = file_path_len + 1;
                }
                return found;
            }
            catch( Exception e )
            {
                return false;
            }
		}
		/// <summary>
		/// Walks options from prefix_len, starting at path_start. With no indexes left it returns
		/// path_start itself. file_path_len is set only when a file is reached.
		/// </summary>
		public static bool BuildPath( string path_start, int[] options, int prefix_len, ref bool is_file, ref int file_path_len, ref string path )
		{
            try
            {
                string pwd = path_start;
                if( !Directory.Exists(pwd) && !File.Exists(pwd) )
                    return false;

                if( options == null )
                {
                    is_file = File.Exists(pwd);
                    path = pwd;
                    return true;
                }

                                
                if( (prefix_len < 0) || ( prefix_len > options.Length) )
                    return false;

                if( prefix_len == options.Length )
                {
                    is_file = File.Exists(pwd);
                    path = pwd;
                    return true;
                }

                is_file = false;
                // The folder is re-listed at every step, so indexes are resolved against its
                // current contents.
                for( int i=prefix_len; i<options.Length; i++ )
                {
                    int     offset = options[i];
                    if( offset < 0 )
                        return false;

                    string[]	dir_list = Directory.GetDirectories( pwd ); 
                    string[]	file_list = Directory.GetFiles( pwd );
                    int			list_num = 0;
                    int			dir_num = 0;
                    if( dir_list != null )
                    {
                        dir_num = dir_list.Length;
                        list_num = list_num + dir_list.Length;
                    }
                    if( file_list != null )
                    {
                        list_num = list_num + file_list.Length;
                    }

                    if( offset >= list_num )
                        return false;

                    if( offset < dir_num )
                    {
                        is_file = false;
                        pwd = dir_list[offset];
                        if( !Directory.Exists(pwd) )
                            return false;

                        // An intermediate directory is descended into and the walk continues.
                        if( i != (options.Length - 1) )
                            continue;

                        is_file = false;
                        path = pwd;
                        return true;
                    }
                    else
                    {
                        // A file ends the walk even if more indexes follow. file_path_len counts
                        // the indexes used, so a file picked at i = 3 with prefix_len 1 gives 3.
                        is_file = true;
                        pwd = file_list[offset-dir_num];
                        if( !File.Exists(pwd) )
                            return false;

                        is_file = true;
                        path = pwd;
                        file_path_len = i + 1 - prefix_len;
                        return true;
                    }
                }

                return false;
            }
            catch( Exception e )
            {
                return false;
            }
		}
	}
}
