/*
 * Names the index positions and expected array lengths of a list-selection message, which
 * ListSelect.Decode checks the incoming arrays against.
 */
namespace DalteLix.Message.Server
{
    public abstract class LISTSELECT
    {
        protected LISTSELECT() { }

        /// <summary>
        /// ints must hold exactly two arrays: the parameters at index 0 and the options at index 1.
        /// </summary>
        public abstract class INTS
        {
            public const int PARM = 0;
            public const int OPTION = 1;
            public const int LENGTH = 2;

            protected INTS() { }

            /// <summary>
            /// The parameter array holds exactly two values, offset first and then jump.
            /// </summary>
            public abstract class PARMS
            {
                public const int OFFSET = 0;
                public const int JUMP = 1;
                public const int LENGTH = 2;

                protected PARMS() { }
            }

            public abstract class OPTIONS
            {                
                protected OPTIONS() { }
            }
        }

        /// <summary>
        /// A length of zero declares that no string arrays belong to this message.
        /// </summary>
        public abstract class STRS
        {
            public const int LENGTH = 0;

            protected STRS() { }
        }

        /// <summary>
        /// A length of zero declares that no byte arrays belong to this message.
        /// </summary>
        public abstract class BYTES
        {
            public const int LENGTH = 0;

            protected BYTES() { }
        }
    }
}
