using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;

namespace DalteLix.Licence
{
  /// <summary>
  /// The licence of one activation: the key, its date and the identifiers of the machine it is
  /// bound to, written to the licence file in LicenceFormat's layout.
  /// </summary>
  public class LicenceManager
  {
    int MyVersion;

    public List<string> Processors = new List<string>();
    public List<string> NetworkAdapters = new List<string>();
    public List<string> LogicalVolumes = new List<string>();
    /// <summary>
    /// Defaults to the moment the object is built. Set it before writing if the activation happened
    /// at another time.
    /// </summary>
    public DateTime ActivationDate = DateTime.Now;
    public string ActivationKey = String.Empty;

    public LicenceManager(int ver)
    {
      MyVersion = ver;
    }

    /// <summary>
    /// Any file or XML failure returns false.
    /// </summary>
    public bool WriteLicenceToFile(string path)
    {
      FileStream fs = null;
      XmlWriter writer = null;
      try
      {
        // FileMode.Create empties an existing licence file at once. A failure later in the write
        // leaves that file partial or empty, and the method returns false.
        fs = new FileStream(path, FileMode.Create, FileAccess.Write);
        XmlWriterSettings set = new XmlWriterSettings();
        set.Indent = true;
        set.IndentChars = "\t";
        writer = XmlWriter.Create(fs, set);
        writer.WriteStartDocument();
        writer.WriteStartElement(LicenceFormat.LicenceCollectionTag, LicenceFormat.NameSpace);
        writer.WriteAttributeString(LicenceFormat.LicenceCollectionAttributeVersion, MyVersion.ToString());
        // The time stamp is the time of writing, in the current culture's format, and is separate
        // from ActivationDate.
        writer.WriteAttributeString(LicenceFormat.LicenceCollectionAttributeTimeStamp, DateTime.Now.ToLocalTime().ToString());

        writer.WriteStartElement(LicenceFormat.ActivationCollectionTag);
          writer.WriteElementString(LicenceFormat.KeyTag, ActivationKey);
          writer.WriteStartElement(LicenceFormat.DateTag);
          // WriteValue writes a DateTime in XML date-time form, which does not depend on culture,
          // unlike the time stamp above.
          writer.WriteValue(ActivationDate);
          writer.WriteEndElement(); // (LicenceFormat.Date);
        writer.WriteEndElement(); // (LicenceFormat.ActivationCollection);

        WriteCollection(writer, LicenceFormat.ProcessorCollectionTag, LicenceFormat.IdTag, Processors);
        WriteCollection(writer, LicenceFormat.NetworkCollectionTag, LicenceFormat.MacTag, NetworkAdapters);
        WriteCollection(writer, LicenceFormat.HarddiskCollectionTag, LicenceFormat.SerialTag, LogicalVolumes);

        writer.WriteEndElement(); // (LicenceFormat.LicenceCollection);
        writer.WriteEndDocument();
      }
      catch (Exception)
      {
        return false;
      }
      finally
      {
        // The writer closes before the stream so its buffered output is flushed into the file.
        // Closing fs first would lose that output.
        if (writer != null)
        {
          writer.Close();
        }
        if (fs != null)
        {
          fs.Close();
        }
      }
      // Reached only when every write succeeded.
      return true;
    }

    /// <summary>
    /// The collection element is written even when values is empty. Each value becomes one tag
    /// element, in list order.
    /// </summary>
    private void WriteCollection(XmlWriter writer, string collection, string tag, List<string> values)
    {
      writer.WriteStartElement(collection);
      foreach (string val in values)
      {
        writer.WriteElementString(tag, val);
      }
      writer.WriteEndElement();
    }
  } // LICENCEMANAGER
} // DalteLix.Licence
