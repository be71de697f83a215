/*
 * Extracts one string from a server mouse-type message after checking that the string payload has
 * exactly the expected shape.
 */
namespace DalteLix.Message.Server
{

    internal class MouseType
    {
        /// <summary>
        /// value is written only on success, so after a false return it still holds whatever the
        /// caller passed in; ints and bytes are ignored.
        /// </summary>
        public static bool Decode(int[][] ints, string[][] strs, byte[][][] bytes, ref string value)
        {
            if (strs == null) return false;
            // Lengths must match exactly, so {{"a"}} succeeds while {{"a"},{"b"}} or {{"a","b"}}
            // fails.
            if (strs.Length != MOUSETYPE.STRS.LENGTH) return false;
            string[] type = strs[MOUSETYPE.STRS.DATUM];
            if (type == null) return false;
            if (type.Length != MOUSETYPE.STRS.DATUMS.LENGTH) return false;
            value = type[MOUSETYPE.STRS.DATUMS.VALUE];
            return true;
        }
    }

    public abstract class MOUSETYPE
    {
        public abstract class INTS
        {
            public const int LENGTH = 0;
        }

        public abstract class STRS
        {
            public const int DATUM = 0;
            public const int LENGTH = 1;

            public abstract class DATUMS
            {
                public const int VALUE = 0;
                public const int LENGTH = 1;
            }
        }

        public abstract class BYTES
        {
            public const int LENGTH = 0;
        }
    }
}
