/*
 * Packs a text-state message into the jagged-array layout that TEXTSTATE's indexes describe. The
 * layout has one int row holding the event type and two string rows: the first holds the title and
 * the second holds the caller's text list. Encode sets the command code to 1500 and always returns
 * true.
 */
namespace DalteLix.Message.Mobile
{
	public class TextState
	{
		public static bool Encode(
			ref int cmd_out,
			ref int[][] ints,
			ref string[][] strs,
			ref byte[][][] bytes,
			int event_type,
			string[] texts,
			string title
			)
		{
			ints = null;
			strs = null;
			// bytes stays null because BYTES.LENGTH is zero, so this message has no byte rows.
			bytes = null;

            cmd_out = 1500;

			ints = new int[TEXTSTATE.INTS.LENGTH][];

			int[] parms = new int[TEXTSTATE.INTS.PARMS.LENGTH];
			parms[TEXTSTATE.INTS.PARMS.EVENT] = event_type;
			ints[TEXTSTATE.INTS.PARM] = parms;

			string[] metas = new string[TEXTSTATE.STRS.METAS.LENGTH];
			metas[TEXTSTATE.STRS.METAS.TITLE] = title;

			strs = new string[TEXTSTATE.STRS.LENGTH][];
			strs[TEXTSTATE.STRS.META] = metas;
			// The texts array is stored as given, not copied, and a null array is stored as null.
			strs[TEXTSTATE.STRS.TEXT] = texts;
			return true;
		}
	}

	public abstract class TEXTSTATE
	{
		public abstract class INTS
		{
			public const int PARM = 0;
			public const int LENGTH = 1;

			public abstract class PARMS
			{
			    public const int EVENT = 0;
			    public const int LENGTH = 1;
			}
		}

		public abstract class STRS
		{
			public const int META = 0;
			public const int TEXT = 1;
			public const int LENGTH = 2;

			public abstract class METAS
			{
				public const int TITLE = 0;
				public const int LENGTH = 1;
			}

			public abstract class TEXTS
			{
			}
		}

		public abstract class BYTES
		{
			public const int LENGTH = 0;
		}

		public abstract class EVENT
		{
			public const int LIST = 0;
			public const int LENGTH = 1;
		}
	}
}
