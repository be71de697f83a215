/*
 * Integer codes for input keys and input events, grouped into numeric bands: keypad 0 to 300,
 * arrows 500 to 600, game buttons 700 to 800, actions 900 to 1000 and events 10000 to 10100. Each
 * band's bounds appear both as outer constants and as LIMIT_MIN and LIMIT_MAX in its nested class,
 * so the two copies have to be changed together.
 */
namespace DalteLix.Input
{
	public abstract class STD_INPUT
	{
		/// <summary>
		/// INVALID and NULL share -1, which is below every band, so a -1 code cannot say which of
		/// the two it means.
		/// </summary>
		public const int INVALID = -1;
		public const int NULL = -1;
		public const int ZERO = 0;

		public const int KEYPAD_LIMIT_MIN = 0;
		public const int KEYPAD_LIMIT_MAX = 300;

		public const int ARROW_LIMIT_MIN = 500;
		public const int ARROW_LIMIT_MAX = 600;

		public const int GAME_LIMIT_MIN = 700;
		public const int GAME_LIMIT_MAX = 800;

		public const int ACTION_LIMIT_MIN = 900;
		public const int ACTION_LIMIT_MAX = 1000;

		public const int EVENT_LIMIT_MIN = 10000;
		public const int EVENT_LIMIT_MAX = 10100;

		public abstract class KEYPAD
		{
            public const int LIMIT_MIN = 0;
            public const int LIMIT_MAX = 300;
			/// <summary>
			/// STAR and POUND sit in the keypad band but outside the 0 to 9 digit sub-band.
			/// </summary>
			public const int STAR = 101;
			public const int POUND = 102;

			public abstract class NUM
			{
                public const int LIMIT_MIN = 0;
                public const int LIMIT_MAX = 9;
				public const int N0 = 0;
				public const int N1 = 1;
				public const int N2 = 2;
				public const int N3 = 3;
				public const int N4 = 4;
				public const int N5 = 5;
				public const int N6 = 6;
				public const int N7 = 7;
				public const int N8 = 8;
				public const int N9 = 9;
			}
		}

		public abstract class ARROW
		{
            public const int LIMIT_MIN = 500;
            public const int LIMIT_MAX = 600;
			public const int UP = 501;
			public const int DOWN = 502;
			public const int LEFT = 503;
			public const int RIGHT = 504;
		}

		public abstract class GAME
		{
            public const int LIMIT_MIN = 700;
            public const int LIMIT_MAX = 800;
			public const int A = 701;
			public const int B = 702;
			public const int C = 703;
			public const int D = 704;
		}

		public abstract class ACTION
		{
            public const int LIMIT_MIN = 900;
            public const int LIMIT_MAX = 1000;
			public const int FIRE = 901;
		}

		public abstract class EVENT
		{
            public const int LIMIT_MIN = 10000;
            public const int LIMIT_MAX = 10100;
			/// <summary>
			/// Inside EVENT this NULL hides the outer NULL of -1 and equals 10001.
			/// </summary>
			public const int NULL = 10001;
			public const int PRESSED = 10002;
			public const int REPEATED = 10003;
			public const int RELEASED = 10004;
		}
	}

    public class Constant
    {
        public Constant()
        {
        }
    }
}
