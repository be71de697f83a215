/*
 * Builds an admin-clear message that carries only a command code and no int, string or byte
 * payload.
 */
namespace DalteLix.Message.Mobile
{
    public class AdminClear
    {
        public static void Encode(ref int cmd_out, ref int[][] ints, ref string[][] strs, ref byte[][][] bytes)
        {
            // The three payload arrays are set to null rather than to empty arrays sized by the
            // zero LENGTH constants below, so callers must expect null.
            ints = null;
            strs = null;
            bytes = null;
            cmd_out = 1000;
        }
    }

    public abstract class ADMINCLEAR
    {
        public abstract class INTS
        {
            public const int LENGTH = 0;
        }

        public abstract class STRS
        {
            public const int LENGTH = 0;
        }

        public abstract class BYTES
        {
            public const int LENGTH = 0;
        }
    }
}
