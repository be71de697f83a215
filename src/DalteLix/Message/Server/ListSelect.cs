/*
 * Checks the shape of a list-selection message and pulls out its offset, jump and option values,
 * using the index constants from LISTSELECT.
 */
namespace DalteLix.Message.Server
{
    public class ListSelect
    {
        /// <summary>
        /// Only ints is examined. options is assigned before parms is checked, so it can change
        /// even when false is returned. Example: ints {{10, 3}, opts} gives offset 10 and jump 3.
        /// </summary>
        public static bool Decode(int[][] ints, string[][] strs, byte[][][] bytes,
            ref int offset, ref int jump, ref int[] options)
        {

            if (ints == null) return false;
            if (ints.Length != LISTSELECT.INTS.LENGTH) return false;

            int[] parms = ints[LISTSELECT.INTS.PARM];
            options = ints[LISTSELECT.INTS.OPTION];

            if (parms == null) return false;
            if (parms.Length != LISTSELECT.INTS.PARMS.LENGTH) return false;

            offset = parms[LISTSELECT.INTS.PARMS.OFFSET];
            jump = parms[LISTSELECT.INTS.PARMS.JUMP];

            return true;
        }
    }
}
