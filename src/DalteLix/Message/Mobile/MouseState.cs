/*
 * Defines the index layout of a mouse state message and encodes one into the jagged int, string
 * and byte arrays used for commands. The nested constant classes name slots: INTS indexes the
 * outer int array, and its nested classes index the inner arrays stored in those slots; STRS does
 * the same for strings. MouseState.Encode checks its inputs against these lengths, turns each bool
 * array into 1/0 ints, and places every piece at its named slot. A change to a slot or length here
 * changes what Encode accepts and produces.
 */
using DalteLix.Utils; //change

namespace DalteLix.Message.Mobile
{
    /// <summary>
    /// Every class nested here is abstract with a protected constructor and holds only constants,
    /// so each acts purely as a set of names and cannot be created with new.
    /// </summary>
    public abstract class MOUSESTATE
    {
        protected MOUSESTATE()
        {
        }

        /// <summary>
        /// Slot indexes into the outer int array; Encode allocates LENGTH (6) slots, so a new slot
        /// needs an index below LENGTH and LENGTH raised to match.
        /// </summary>
        public abstract class INTS
        {
            public const int PARM       = 0;
            public const int LOCKABLE   = 1;
            public const int LOCK       = 2;
            public const int DOWN       = 3;
            public const int QKINDEX    = 4;
            public const int ACTIONOPT    = 5;
            public const int LENGTH     = 6;
            protected INTS()
            {
            }

            /// <summary>
            /// Layout of the inner array at INTS.PARM: one slot, holding the mode value.
            /// </summary>
            public abstract class PARMS
            {
                public const int MODE   = 0;
                public const int LENGTH = 1;
                protected PARMS()
                {
                }
            }

            /// <summary>
            /// Indexes into the inner array at INTS.LOCKABLE; LOCKS, DOWNS and MAP repeat the same
            /// twelve values, and Encode checks each bool array against MAP.LENGTH, so these lists
            /// must stay the same size.
            /// </summary>
            public abstract class LOCKABLES
            {
                public const int M00_LEFTCLICK      = 0;
                public const int M01_MIDDLECLICK    = 1;
                public const int M02_RIGHTCLICK     = 2;
                public const int M03_TYPE           = 3;
                public const int M04_SHOW           = 4;
                public const int M05_ACTION         = 5;
                public const int M06_QK1            = 6;
                public const int M07_QK2            = 7;
                public const int M08_QK3            = 8;
                public const int M09_QK4            = 9;
                public const int M10_QK5            = 10;
                public const int M11_QK6            = 11;
                public const int LENGTH             = 12;
                protected LOCKABLES()
                {
                }
            }

            public abstract class LOCKS
            {
                public const int M00_LEFTCLICK      = 0;
                public const int M01_MIDDLECLICK    = 1;
                public const int M02_RIGHTCLICK     = 2;
                public const int M03_TYPE           = 3;
                public const int M04_SHOW           = 4;
                public const int M05_ACTION         = 5;
                public const int M06_QK1            = 6;
                public const int M07_QK2            = 7;
                public const int M08_QK3            = 8;
                public const int M09_QK4            = 9;
                public const int M10_QK5            = 10;
                public const int M11_QK6            = 11;
                public const int LENGTH             = 12;
                protected LOCKS()
                {
                }
            }

            public abstract class DOWNS
            {
                public const int M00_LEFTCLICK      = 0;
                public const int M01_MIDDLECLICK    = 1;
                public const int M02_RIGHTCLICK     = 2;
                public const int M03_TYPE           = 3;
                public const int M04_SHOW           = 4;
                public const int M05_ACTION         = 5;
                public const int M06_QK1            = 6;
                public const int M07_QK2            = 7;
                public const int M08_QK3            = 8;
                public const int M09_QK4            = 9;
                public const int M10_QK5            = 10;
                public const int M11_QK6            = 11;
                public const int LENGTH             = 12;
                protected DOWNS()
                {
                }
            }

            /// <summary>
            /// Six positions, matching QKLABELS; Encode stores idxs at INTS.QKINDEX without
            /// checking its length against this.
            /// </summary>
            public abstract class QKINDEXS
            {
                public const int QK1    = 0;
                public const int QK2    = 1;
                public const int QK3    = 2;
                public const int QK4    = 3;
                public const int QK5    = 4;
                public const int QK6    = 5;
                public const int LENGTH = 6;
                protected QKINDEXS()
                {
                }
            }

            /// <summary>
            /// Declares no indexes; Encode stores actionopts at INTS.ACTIONOPT exactly as given,
            /// with no length check.
            /// </summary>
            public abstract class ACTIONOPTS
            {
                protected ACTIONOPTS()
                {
                }
            }
        }

        /// <summary>
        /// Encode allocates STRS.LENGTH (1) string slots and puts the quick key labels at QKLABEL.
        /// </summary>
        public abstract class STRS
        {
            public const int QKLABEL    = 0;
            public const int LENGTH     = 1;
 
            protected STRS()
            {
            }
            /// <summary>
            /// Encode requires the quickkeys array to have exactly this LENGTH (6) entries.
            /// </summary>
            public abstract class QKLABELS
            {
                public const int QK1    = 0;
                public const int QK2    = 1;
                public const int QK3    = 2;
                public const int QK4    = 3;
                public const int QK5    = 4;
                public const int QK6    = 5;
                public const int LENGTH = 6;
                protected QKLABELS()
                {
                }
            }
        }
        /// <summary>
        /// LENGTH is 0 and Encode returns bytes as null, so this message carries no byte payload.
        /// </summary>
        public abstract class BYTES
        {
            public const int LENGTH = 0;
            protected BYTES()
            {
            }
        }

        /// <summary>
        /// Values accepted for Encode's mode argument; anything below UPDATE (0) or at or above
        /// LENGTH (6) makes Encode return false.
        /// </summary>
        public abstract class MODE
        {
            public const int UPDATE = 0;
            public const int POPUP  = 1;
            public const int TYPE   = 2;
            public const int ACTION = 3;
            public const int SHOW   = 4;
            public const int BACK   = 5;
            public const int LENGTH = 6;
            protected MODE()
            {
            }
        }

        /// <summary>
        /// MAP.LENGTH (12) is the exact length Encode demands of lockables, locks and downs; entry
        /// 4 is named M04_MAP where the other lists use M04_SHOW.
        /// </summary>
        public abstract class MAP
        {
            public const int M00_LEFTCLICK      = 0;
            public const int M01_MIDDLECLICK    = 1;
            public const int M02_RIGHTCLICK     = 2;
            public const int M03_TYPE           = 3;
            public const int M04_MAP            = 4;
            public const int M05_ACTION         = 5;
            public const int M06_QK1            = 6;
            public const int M07_QK2            = 7;
            public const int M08_QK3            = 8;
            public const int M09_QK4            = 9;
            public const int M10_QK5            = 10;
            public const int M11_QK6            = 11;
            public const int LENGTH             = 12;
            protected MAP()
            {
            }
        }
    }

    class MouseState
    {
        #region encode
        /// <summary>
        /// Writes a command 1300 message into the ref outputs and returns whether the inputs were
        /// accepted; cmd_out is 1300 even when the result is false.
        /// </summary>
        public static bool Encode
       (
        ref int cmd_out,
        ref int[][] ints,
        ref string[][] strs,
        ref byte[][][] bytes,

		bool[] lockables,
		bool[] locks,
		bool[] downs,
		int[] idxs,
        string[] quickkeys,
        int[] actionopts,
        int mode
        )
        {
            cmd_out = 1300; //送出的命令用 mouse state 作為命令
            // The outputs are cleared before any check, so a false return never leaves a partly
            // built message: ints, strs and bytes are all null.
            ints = null; strs = null; bytes = null;            
            // Each bool array must be non-null with exactly 12 entries; for example, a downs array
            // of 11 entries returns false with the outputs still null.
            if(lockables == null){return false;} if(lockables.Length != MOUSESTATE.MAP.LENGTH){return false;}
            if(locks == null){return false;} if(locks.Length != MOUSESTATE.MAP.LENGTH){return false;}
            if(downs == null){return false;} if(downs.Length != MOUSESTATE.MAP.LENGTH){return false;}
            // quickkeys must hold exactly 6 labels; the array may still contain null entries.
            if(quickkeys == null){return false;} if(quickkeys.Length != MOUSESTATE.STRS.QKLABELS.LENGTH){return false;}
            if(mode < 0 || mode >= MOUSESTATE.MODE.LENGTH){return false;}

            // Each of the six slots is filled below, starting with the parameter block that holds
            // only the mode.
            ints = new int[MOUSESTATE.INTS.LENGTH][];
            {
                int[] v = new int[MOUSESTATE.INTS.PARMS.LENGTH];
                v[MOUSESTATE.INTS.PARMS.MODE] = mode;
                ints[MOUSESTATE.INTS.PARM] = v;
            }

            {
                // The layout carries only ints, so each bool becomes 1 or 0; lockables {true,
                // false, …} becomes {1, 0, …} at slot LOCKABLE.
                int[] v = new int[lockables.Length];
                for(int i=0;i<lockables.Length;i++)
                {
                    if(lockables[i])v[i] = 1;
                    else v[i] = 0;
                } ints[MOUSESTATE.INTS.LOCKABLE] = v;
            }

            {
                // Same 1/0 conversion for locks, stored at slot LOCK.
                int[] v = new int[locks.Length];
                for(int i=0;i<locks.Length;i++)
                {
                    if(locks[i])v[i] = 1;
                    else v[i] = 0;
                } ints[MOUSESTATE.INTS.LOCK] = v;
            }

            {
                // Same 1/0 conversion for downs, stored at slot DOWN.
                int[] v = new int[downs.Length];
                for(int i=0;i<downs.Length;i++)
                {
                    if(downs[i])v[i] = 1;
                    else v[i] = 0;
                } ints[MOUSESTATE.INTS.DOWN] = v;
            }

            // idxs and actionopts are stored as the same array references, so a null argument
            // leaves its slot null and later changes by the caller show in the message.
            ints[MOUSESTATE.INTS.QKINDEX] = idxs;
            ints[MOUSESTATE.INTS.ACTIONOPT] = actionopts;

            strs = new string[MOUSESTATE.STRS.LENGTH][];
            // The quickkeys array itself is stored, not copied.
            strs[MOUSESTATE.STRS.QKLABEL] = quickkeys;
            bytes = null;
            return true;                                                             
        }
        #endregion
    }
}
