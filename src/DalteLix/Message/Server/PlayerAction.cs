/*
 * Decodes a player action message from int, string and byte tables into a function code, a value
 * and an on/off state. Only the int table is read, and it must hold one array of exactly three
 * ints, in the slots that PLAYERACTION.INTS.PARMS names. PLAYERACTION also lists the function and
 * step codes, which Decode passes through without checking.
 */
namespace DalteLix.Message.Server
{
    public class PlayerAction
    {
        /// <summary>
        /// Returns false when ints is null, has other than one entry, or its entry is null or not
        /// three ints long; on false, none of the outputs is written.
        /// </summary>
        public static bool Decode(int[][] ints, string[][] strs, byte[][][] bytes, ref int function, ref int value, ref bool state)
        {
            if (ints == null) return false;
            if (ints.Length != PLAYERACTION.INTS.LENGTH) return false;

            int[] parms = ints[PLAYERACTION.INTS.PARM];

            // verify
            if (parms == null) return false;
            if (parms.Length != PLAYERACTION.INTS.PARMS.LENGTH) return false;

            function = parms[PLAYERACTION.INTS.PARMS.FUNCTION];
            value = parms[PLAYERACTION.INTS.PARMS.VALUE];
            // Only a STATE of exactly 1 gives true; 0, 2 or any other value gives false.
            state = (parms[PLAYERACTION.INTS.PARMS.STATE] == 1);

            return true;
        }
    }

    public abstract class PLAYERACTION
    {
        public abstract class INTS
        {
            public const int  PARM         = 0;
            public const int  LENGTH       = 1;

            public abstract class PARMS
            {
                public const int  FUNCTION     = 0;
                public const int  VALUE        = 1;
                public const int  STATE        = 2;
                public const int  LENGTH       = 3;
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
        /// Grouped by hundreds: 101-105, 201-205, 301-305 and 901; Decode accepts any int here.
        /// </summary>
        public abstract class FUNCTION
        {
            public const int  PLAY         = 101;
            public const int  STOP         = 102;
            public const int  NEXT         = 103;
            public const int  FORWARD      = 104;
            public const int  REWIND       = 105;

            public const int  VOLUME       = 201;
            public const int  BRIGHTNESS   = 202;
            public const int  CONTRAST     = 203;
            public const int  COLOR        = 204;
            public const int  RATING       = 205;

            public const int  SHUFFLE      = 301;
            public const int  REPEAT       = 302;
            public const int  MUTE         = 303;
            public const int  WINDOW       = 304;
            public const int  OSD          = 305;

            public const int  UPDATE       = 901;
        }

        /// <summary>
        /// Step codes are multiples of 100, from 100 to 1000; Decode does not read them.
        /// </summary>
        public abstract class STEP
        { 
            public const int  DECREASE     = 100;
            public const int  INCREASE     = 200;
            public const int  STOP         = 300;
            public const int  START        = 400;                                        
            public const int  DOWN         = 500;
            public const int  UP           = 600;
            public const int  TOOGLE       = 900;
            public const int  NULL         = 1000;
        }
    }
}
