namespace DalteLix.Message.Mobile
{
	public class PlayerState
	{
		/// <summary>
		/// Builds player-state command 1400: ints as [[mode], play state] and strs as [media info].
		/// The play state is MediaController.GetCurrentMediaState's array and the media info its
		/// GetCurrentMediaInfo's; either of the wrong length, or a mode out of range, gives false
		/// with the arrays left null. The object is not sent: this message has no byte arrays.
		/// </summary>
		public static bool Encode(
			ref int cmd_out,
			ref int[][] ints,
			ref string[][] strs,
			ref byte[][][] bytes,
			int mode,
			object tag,
			int[] play_state,
			string[] media_info
			)
		{
			cmd_out = 1400;
			ints = null; strs = null; bytes = null;
			if (mode < 0 || mode >= PLAYERSTATE.MODE.LENGTH) return false;
			if (play_state == null || play_state.Length != PLAYERSTATE.INTS.STATES.LENGTH) return false;
			if (media_info == null || media_info.Length != PLAYERSTATE.STRS.INFOS.LENGTH) return false;

			int[] parms = new int[PLAYERSTATE.INTS.PARMS.LENGTH];
			parms[PLAYERSTATE.INTS.PARMS.MODE] = mode;

			ints = new int[PLAYERSTATE.INTS.LENGTH][];
			ints[PLAYERSTATE.INTS.PARM] = parms;
			ints[PLAYERSTATE.INTS.STATE] = play_state;

			strs = new string[PLAYERSTATE.STRS.LENGTH][];
			strs[PLAYERSTATE.STRS.INFO] = media_info;
			return true;
		}
	}

	public abstract class PLAYERSTATE
	{
		protected PLAYERSTATE(){}

		public abstract class INTS
		{
			public const int PARM = 0;
			public const int STATE = 1;
			public const int LENGTH = 2;
			protected INTS(){}

			public abstract class PARMS
			{
				public const int MODE = 0;
				public const int LENGTH = 1;
				protected PARMS(){}
			}

			/// <summary>
			/// The play state is 0 stop, 1 play, 2 pause, 3 rewind, 4 forward; levels 0-100;
			/// switches 0 or 1; rating in stars; position and duration in seconds.
			/// </summary>
			public abstract class STATES
			{
				public const int PLAYSTATE = 0;
				public const int VOLUME = 1;
				public const int MUTE = 2;
				public const int SHUFFLE = 3;
				public const int REPEAT = 4;
				public const int RATING = 5;
				public const int POSITION = 6;
				public const int DURATION = 7;
				public const int BRIGHTNESS = 8;
				public const int CONTRAST = 9;
				public const int COLOR = 10;
				public const int FULLSCREEN = 11;
				public const int LENGTH = 12;
				protected STATES(){}
			}
		}

		public abstract class STRS
		{
			public const int INFO = 0;
			public const int LENGTH = 1;
			protected STRS(){}

			/// <summary>
			/// DURATION is "mm:ss".
			/// </summary>
			public abstract class INFOS
			{
				public const int TITLE = 0;
				public const int ARTIST = 1;
				public const int ALBUM = 2;
				public const int GENRE = 3;
				public const int DURATION = 4;
				public const int URL = 5;
				public const int LENGTH = 6;
				protected INFOS(){}
			}
		}

		public abstract class BYTES
		{
			public const int LENGTH = 0;
			protected BYTES(){}
		}

		public abstract class MODE
		{
			public const int UPDATE = 0;
			public const int LENGTH = 1;
			protected MODE(){}
		}
	}
}
