/*
 * Integer constants for a star rating that runs from MIN 0 to MAX 5, where 0 means unrated; the
 * class is abstract and is only used for its constants.
 */
namespace DalteLix.Media
{
  public abstract class STARS
  {
    public const int MIN = 0;
    public const int MAX = 5;
    public const int S_UNRATED  = 0;
    public const int S_1_STAR   = 1;
    public const int S_2_STARS  = 2;
    public const int S_3_STARS  = 3;
    public const int S_4_STARS  = 4;
    public const int S_5_STARS  = 5;
  } // STARS
} // MEDIA
