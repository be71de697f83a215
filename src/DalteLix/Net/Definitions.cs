/*
 * Declares integer true and false constants and an empty Language class.
 */
namespace DalteLix.Net
{
	public abstract class BOOLEAN
	{
		protected BOOLEAN()
		{
		}

		public const int TRUE = 1;
		public const int FALSE = 0;
	}

	class Language
	{
		public Language() {}
	}
}
