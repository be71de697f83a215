namespace DalteLix.Message.Mobile
{
	public class AdminState
	{
		/// <summary>
		/// Builds admin-state command 1600, whose only payload is the wait period in a single int
		/// array. Strings and bytes are sent as null.
		/// </summary>
		public static void	Encode( ref int cmd_out, ref int[][] ints, ref string[][] strs, ref byte[][][] bytes, int wait )
		{
			int[]	parms = new int[ ADMINSTATE.INTS.PARMS.LENGTH ];
			parms[ ADMINSTATE.INTS.PARMS.WAITPERIOD ]   = wait;

			ints = new int[ ADMINSTATE.INTS.LENGTH ][];
			ints[ ADMINSTATE.INTS.PARM ]   = parms;

			strs = null;

			bytes = null;

			cmd_out = 1600;
		}
	}

	public abstract class ADMINSTATE
	{
		protected ADMINSTATE(){}

		public abstract class INTS
		{
			public const int	PARM	= 0;
			public const int	LENGTH	= 1;
			protected INTS(){}

			public abstract class	PARMS
			{
				public const int	WAITPERIOD	= 0;
				public const int	LENGTH		= 1;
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
	}
}
