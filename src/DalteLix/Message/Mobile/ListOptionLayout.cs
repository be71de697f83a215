/*
 * Names the array positions of a list-option message: which row of the int and string payloads
 * holds what, the slots inside the parameter and metadata rows, and the codes for an item's type.
 * The outer constants pick a row and the nested class picks a slot in it, the same two-step
 * indexing MouseType's decoder uses.
 */
namespace DalteLix.Message.Mobile
{
    public abstract class LISTOPTION
    {
        public abstract class INTS
        {
            public const int PARM = 0;
            public const int OPTION = 1;
            public const int ICON = 2;
            /// <summary>
            /// The int payload has three rows, indexed by PARM, OPTION and ICON.
            /// </summary>
            public const int LENGTH = 3;
            /// <summary>
            /// Slots within the PARM row; that row holds five values.
            /// </summary>
            public abstract class PARMS
            {
                public const int OFFSET = 0;
                public const int PAGESIZE = 1;
                public const int DATASIZE = 2;
                public const int LISTSIZE = 3;
                public const int JUMP = 4;
                public const int LENGTH = 5;
            }
            /// <summary>
            /// OPTIONS, ICONS and ITEMS declare no constants.
            /// </summary>
            public abstract class OPTIONS
            {
            }
            public abstract class ICONS
            {
            }
        }

        public abstract class STRS
        {
            public const int META = 0;
            public const int ITEM = 1;
            /// <summary>
            /// The string payload has two rows, META and ITEM.
            /// </summary>
            public const int LENGTH = 2;
            public abstract class METAS
            {
                public const int TITLE = 0;
                public const int LENGTH = 1;
            }
            public abstract class ITEMS
            {
            }
        }

        public abstract class BYTES
        {
            /// <summary>
            /// The message carries no byte rows.
            /// </summary>
            public const int LENGTH = 0;
        }

        public abstract class ITEMTYPE
        {
            public const int GROUP = 0;
            public const int OBJECT = 1;
            public const int FUNCTION = 2;
            public const int MEDIA = 3;
            /// <summary>
            /// PLAYING is listed out of numeric order; across the class, the codes 0 to 10 are each
            /// used exactly once.
            /// </summary>
            public const int PLAYING = 6;
            public const int ACTION = 4;
            public const int LINK = 5;
            public const int PAGE = 7;
            public const int PLAYLIST = 8;
            public const int RATING = 9;
            public const int STARS = 10;
        }
    }
}
