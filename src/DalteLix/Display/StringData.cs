namespace DalteLix.Display
{
	using System;

	public class StringData
	{
		public string	Text = "";
		public float	LastDisplacement;
		public DateTime	DateTimeStart = DateTime.Now;
		public DateTime	DateTimeLast = DateTime.Now;
		
		public StringData( string t )
		{
			Text = t;
			DateTimeStart = DateTime.Now;
			DateTimeLast = DateTimeStart;
		}

		/// <summary>
		/// Two nulls count as equal. Otherwise only Text is compared, ignoring the timestamps and
		/// displacement.
		/// </summary>
		public static bool  EqualData( StringData x, StringData y )
		{
			if( x == null && y == null )
				return true;
			if( x == null )
				return false;
			if( y == null )
				return false;

			return x.Text == y.Text;
		}
	}
}
