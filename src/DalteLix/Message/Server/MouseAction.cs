namespace DalteLix.Message.Server
{
	using DalteLix.Comm;

	public class MouseAction
	{
		/// <summary>
		/// Accepts exactly one int array holding exactly three values, ordered mode, key, event as
		/// in MOUSEACTION.INTS.PARMS. Strings and bytes are not read. On any other shape it returns
		/// false and leaves the outputs untouched.
		/// </summary>
		public static bool Decode( int[][] ints, string[][] strs, byte[][][] bytes, ref int mode, ref int key, ref int event_type )
		{
			if( ints == null )
				return false;
			if( ints.Length != MOUSEACTION.INTS.LENGTH )
				return false;
			int[] parms = ints[MOUSEACTION.INTS.PARM];
			if( parms == null )
				return false;
			if( parms.Length != MOUSEACTION.INTS.PARMS.LENGTH )
				return false;
			
			mode = parms[ MOUSEACTION.INTS.PARMS.MODE ];
			key = parms[ MOUSEACTION.INTS.PARMS.KEY ];
			event_type = parms[ MOUSEACTION.INTS.PARMS.EVENT ];

			return true;
		}
	}

	public abstract class MOUSEACTION
	{
		protected MOUSEACTION(){}

		public abstract class INTS
		{
			public const int	PARM	= 0;
			public const int	LENGTH	= 1;
			protected INTS(){}

			public abstract class	PARMS
			{
				public const int	MODE	= 0;
				public const int	KEY		= 1;
				public const int	EVENT	= 2;
				public const int	LENGTH	= 3;
				protected PARMS(){}
			}
		}

		public abstract class STRS
		{
			public const int	LENGTH	= 0;
			protected STRS(){}
		}

		public abstract class BYTES
		{
			public const int	LENGTH	= 0;
			protected BYTES(){}
		}

		public abstract class MODE
		{
			public const int	INPUT	= 0;
			public const int	RESET	= 1;
			public const int	LENGTH	= 2;
			protected MODE(){}
		}
	}
}
