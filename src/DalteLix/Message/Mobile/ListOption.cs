namespace DalteLix.Message.Mobile
{
  public class ListOption
  {
    public static bool Encode(ref int cmd_out,
      ref int[][] ints, ref string[][] strs, ref byte[][][] bytes,
      int offset, int page_size, int data_size, int list_size, int jump,
      int[] options, int[] icons, string title, string[] items)
    {
      cmd_out = 1200;
      ints = null;
      strs = null;
      bytes = null;

      if (icons == null && items != null)
        return false;
      if (icons != null && items == null)
        return false;
      if (icons != null && items != null && icons.Length != items.Length)
        return false;

      int[] std_ints = new int[5];
      std_ints [0] = offset;
      std_ints [1] = page_size;
      std_ints [2] = data_size;
      std_ints [3] = list_size;
      std_ints [4] = jump;

      ints = new int[3][];
      ints [0] = std_ints;
      ints [1] = options;
      ints [2] = icons;

      string[] std_strs = new string[1];
      std_strs[0] = title;

      strs = new string[2][];
      strs[0] = std_strs;
      strs[1] = items;

      bytes = null;

      return true;
    } // Encode
  } // ListOption
} // DalteLix.Message.Mobile
