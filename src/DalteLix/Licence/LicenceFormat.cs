/*
 * Names the tags and attributes of a licence document: a collection tag with version and timestamp
 * attributes, then activation, processor, network and hard-disk collections, each shown indented
 * above the names of its child elements.
 */
using System;

namespace DalteLix.Licence
{
  public class LicenceFormat
  {
    public LicenceFormat()
    {
    }

    /// <summary>
    /// These are static fields rather than constants, so an assignment to any of them changes the
    /// name every reader sees.
    /// </summary>
    public static String NameSpace
      = "http://www.licensing.example/urwmp/licence";
    public static String LicenceCollectionTag
      = "LicenceCollection";
      public static String LicenceCollectionAttributeVersion
        = "version";
      public static String LicenceCollectionAttributeTimeStamp
        = "timestamp";
    public static String ActivationCollectionTag
      = "ActivationCollection";
      public static String KeyTag
        = "Key";
      public static String DateTag
        = "Date";
    public static String ProcessorCollectionTag
      = "ProcessorCollection";
      public static String IdTag
        = "ID";
    public static String NetworkCollectionTag
      = "NetworkCollection";
      public static String MacTag
        = "MAC";
    public static String HarddiskCollectionTag
      = "HarddiskCollection";
      public static String SerialTag
        = "Serial";
  } // LICENCEFORMAT
} // DalteLix.Licence
