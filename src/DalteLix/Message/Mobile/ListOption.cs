/*
 * Packs a paged list message for command 1200: the paging numbers, option and icon arrays, a title
 * and item strings go into jagged arrays whose slots are chosen by LISTOPTION index constants.
 */
namespace DalteLix.Message.Mobile
{
  public class ListOption
  {
    public static bool Encode(ref int cmd_out,
      ref int[][] ints, ref string[][] strs, ref byte[][][] bytes,
      int offset, int page_size, int data_size, int list_size, int jump,
      int[] options, int[] icons, string title, string[] items)
    {
      // Outputs are set before validation, so a false return still leaves the command set and
      // every array null.
      cmd_out = 1200;
      ints = null;
      strs = null;
      bytes = null;

      // Icons and items must be both null or both present with equal lengths; for example, 3 icons
      // with 2 items returns false.
      if (icons == null && items != null)
        return false;
      if (icons != null && items == null)
        return false;
      if (icons != null && items != null && icons.Length != items.Length)
        return false;

      int[] std_ints = new int[LISTOPTION.INTS.PARMS.LENGTH];
      std_ints [LISTOPTION.INTS.PARMS.OFFSET] = offset;
      std_ints [LISTOPTION.INTS.PARMS.PAGESIZE] = page_size;
      std_ints [LISTOPTION.INTS.PARMS.DATASIZE] = data_size;
      std_ints [LISTOPTION.INTS.PARMS.LISTSIZE] = list_size;
      std_ints [LISTOPTION.INTS.PARMS.JUMP] = jump;

      ints = new int[LISTOPTION.INTS.LENGTH][];
      ints [LISTOPTION.INTS.PARM] = std_ints;
      ints [LISTOPTION.INTS.OPTION] = options;
      ints [LISTOPTION.INTS.ICON] = icons;

      string[] std_strs = new string[LISTOPTION.STRS.METAS.LENGTH];
      std_strs[LISTOPTION.STRS.METAS.TITLE] = title;

      strs = new string[LISTOPTION.STRS.LENGTH][];
      strs[LISTOPTION.STRS.META] = std_strs;
      strs[LISTOPTION.STRS.ITEM] = items;

      bytes = null;

      return true;
    } // Encode
  } // ListOption
} // DalteLix.Message.Mobile
