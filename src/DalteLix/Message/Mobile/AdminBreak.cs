/*
 * Encodes an admin break message into int, string and byte tables. Encode puts the cause into the
 * single parameter slot, leaves the string and byte tables null and sets the command number.
 * ADMINBREAK holds the slot indices, table lengths and cause codes of that layout.
 */
namespace DalteLix.Message.Mobile
{
    public class AdminBreak
    {
        /// <summary>
        /// Always returns true; any int is taken as the cause, since it is not checked against
        /// CAUSE.
        /// </summary>
        public static bool Encode(ref int cmd_out, ref int[][] ints, ref string[][] strs, ref byte[][][] bytes, int cause)
        {
            int[] parms = new int[ADMINBREAK.INTS.PARMS.LENGTH];
            parms[ADMINBREAK.INTS.PARMS.CAUSE] = cause;

            ints = new int[ADMINBREAK.INTS.LENGTH][];
            ints[ADMINBREAK.INTS.PARM] = parms;
            strs = null;
            bytes = null;

            cmd_out = 1100;
            return true;
        }
    }

    public abstract class ADMINBREAK
    {
        public abstract class INTS
        {
            public const int PARM = 0;
            public const int LENGTH = 1;

            public abstract class PARMS
            {
                public const int CAUSE = 0;
                public const int LENGTH = 1;
            }
        }

        public abstract class STRS
        {
            public const int LENGTH = 0;
        }

        public abstract class BYTES
        {
            public const int LENGTH = 0;
        }

        /// <summary>
        /// LENGTH counts the six codes 0 to 5 and is not itself a cause.
        /// </summary>
        public abstract class CAUSE
        {
            public const int UNKNOWN = 0;
            public const int USER = 1;
            public const int IDLE = 2;
            public const int PASSWORD = 3;
            public const int VERSION = 4;
            public const int DISABLED = 5;
            public const int LENGTH = 6;
        }
    }
}
