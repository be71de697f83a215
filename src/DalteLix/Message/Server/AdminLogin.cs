/*
 * Reads an admin login message from the jagged-array layout that ADMINLOGIN's indexes describe: an
 * int row holding the version and a string row holding the password. Decode requires each row
 * count and row length to match exactly and returns false on any null or mismatched level; bytes
 * is not read.
 */
namespace DalteLix.Message.Server
{
	public class AdminLogin
	{
		public static bool Decode(
			int[][] ints,
			string[][] strs,
			byte[][][] bytes,
			ref string password,
			ref int version)
		{
			// Check for minimum contents

			if (null == ints) return false;
			if (ADMINLOGIN.INTS.LENGTH != ints.Length) return false;

			int[] parms = ints[ADMINLOGIN.INTS.PARM];
			if (null == parms) return false;
			if (ADMINLOGIN.INTS.PARMS.LENGTH != parms.Length) return false;

			// version is written before the string rows are checked, so a call that returns false
			// can still have changed version while password keeps its old value.
			version = parms[ADMINLOGIN.INTS.PARMS.VERSION];

			if (null == strs) return false;
			if (ADMINLOGIN.STRS.LENGTH != strs.Length) return false;

			string[] datums = strs[ADMINLOGIN.STRS.DATUM];
			if (null == datums) return false;
			if (ADMINLOGIN.STRS.DATUMS.LENGTH != datums.Length) return false;

			password = datums[ADMINLOGIN.STRS.DATUMS.PASSWORD];

			return true;
		}
	}

	public abstract class ADMINLOGIN
	{
		public abstract class INTS
		{
			public const int PARM = 0;
			public const int LENGTH = 1;

			public abstract class PARMS
			{
				public const int VERSION = 0;
				public const int LENGTH = 1;
			}
		}

        public abstract class STRS
        {
            public const int DATUM = 0;
            public const int LENGTH = 1;

            public abstract class DATUMS
            {
                public const int PASSWORD = 0;
                public const int LENGTH = 1;
            }
        }

		public abstract class BYTES
		{
			public const int LENGTH = 0;
		}
	}
}
