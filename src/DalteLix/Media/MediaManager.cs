/*
 * Keeps a list of media file type names and saves it to, or loads it from, an XML file. The
 * constructor fills the list from MediaTypeArray and sorts it, and GetMediaTypes and SetMediaTypes
 * hand that same list object out and in. WriteConfiguration opens a file and passes the stream to
 * WriteXml, which writes a root element with version and timestamp attributes, a collection
 * element, and one element per non-empty entry. ReadConfiguration passes a file stream to ReadXML,
 * which replaces the list with the trimmed, upper-cased, sorted entries it finds. Both pairs
 * report any failure as false instead of throwing.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Xml;

namespace DalteLix.Media
{
    public class MediaManager
    {
        /// <summary>
        /// Version number written into the root element's version attribute; ReadXML does not read
        /// it back.
        /// </summary>
        int MyVersion;
        public string[] DefaultMediaTypeArray = {
			"ASF",
			"WMA",
			"WMV",
			"WM",
			"ASX",
			"WAX",
			"WVX",
			"WPL",
			"DVR-MS",
			"WMD",
			"AVI",
			"MPG",
			"MPEG",
			"M1V",
			"MP2",
			"MP3",
			"MPA",
			"MPE",
			"MPV2",
			"M3U",
			"MID",
			"MIDI",
			"RMI",
			"AIF",
			"AIFC",
			"AIFF",
			"AU",
			"SND",
			"WAV",
			"CDA",
			"IVF",
			"WMZ",
			"WMS",
			"MOV",
			"QT",
			"TTA",
			"JPG",
            "JPEG"
		};
        /// <summary>
        /// Source of the initial list: the constructor copies these entries in and then sorts them,
        /// so the list's order does not follow this array's order.
        /// </summary>
        public string[] MediaTypeArray = {
            "MP3",
			"AVI",
			"ASF",
			"WMA",
			"WMV",
			"WM",
			"ASX",
			"WAX",
			"WVX",
			"WPL",
			"DVR-MS",
			"WMD",
			"MPG",
			"MPEG",
			"M1V",
			"MP2",
			"MPA",
			"MPE",
			"MPV2",
			"M3U",
			"MID",
			"MIDI",
			"RMI",
			"AIF",
			"AIFC",
			"AIFF",
			"AU",
			"SND",
			"WAV",
			"CDA",
			"IVF",
			"WMZ",
			"WMS",
			"MOV",
			"QT",
			"TTA",
			"JPG",
            "JPEG",
			"RATDVD", 
			"AMR",
			"3G2",
			"3GP2",
			"PLS",
			"WVX",
			"WMX",
			"DIVX",
			"VP6",
			"RMVB",
			"AMV",
			"OGG",
			"OGM",
			"MPC",
			"MP4",
			"M4V",
			"M4B",
			"HDMOV",
			"3GP",
			"3GPP",
			"M4A",
			"AAC",
			"MPG",
			"MPEG",
			"MPE",
			"M1V",
			"MP2V",
			"DAT",
			"TS",
			"TP",
			"TPR",
			"PVA",
			"PSS",
			"M1A",
			"M2A",
			"MKV",
			"MKA",
			"IVF",
			"FLI",
			"FLC",
			"FLIC",
			"FLV",
			"D2V",
			"VOB",
			"IFO",
			"AC3",
			"DTS",
			"DSM",
			"DSV",
			"DSA",
			"DSS",
			"DRC",
			"WMP",
			"SMK",
			"BIK",
			"SWF",
			"ROQ",
			"RT",
			"RP",
			"SMI",
			"SMIL",
			"RM",
			"RAM",
			"RPM",
			"RMM",
			"RNX",
			"RA",
			"AAC"
		};

        /// <summary>
        /// The working list that WriteXml saves and ReadXML replaces; it is the same object that
        /// GetMediaTypes returns.
        /// </summary>
        List<string> MyMediaTypeList = new List<string>();

        public MediaManager(int ver)
        {
            MyVersion = ver;
            for (int i = 0; i < MediaTypeArray.Length; i++)
            {
                this.MyMediaTypeList.Add(MediaTypeArray[i]);
            }
            // Sort uses the default string comparer, which is culture-sensitive.
            this.MyMediaTypeList.Sort();
        }
        /// <summary>
        /// Returns the live list rather than a copy, so a caller that adds or removes entries
        /// changes what WriteXml will save.
        /// </summary>
        public List<String> GetMediaTypes()
        {
            return MyMediaTypeList;
        }
        /// <summary>
        /// Stores the caller's list as given, without copying or sorting, so WriteXml writes the
        /// entries in the caller's order; a null list writes an empty collection element.
        /// </summary>
        public void SetMediaTypes(List<string> mt)
        {
            this.MyMediaTypeList = mt;
        }

        /// <summary>
        /// Returns true only when the file was created and WriteXml succeeded; FileMode.Create
        /// truncates an existing file, so a failed write can leave it empty or partly written.
        /// </summary>
        public bool WriteConfiguration(string path)
        {
            FileStream fs = null;
            try
            {
                fs = new FileStream(path, FileMode.Create, FileAccess.Write);
                if (!this.WriteXml(fs))
                {
                    return false;
                }
            }
            catch (Exception)
            {
                return false;
            }
            finally
            {
                // Closing here is needed because WriteXml closes only its XmlWriter, and
                // XmlWriter.Create leaves the underlying stream open by default.
                if (fs != null)
                {
                    fs.Close();
                }
            }

            return true;
        }

        /// <summary>
        /// Writes to any writable stream and leaves that stream open for the caller to close.
        /// </summary>
        public bool WriteXml(Stream ms)
        {
            XmlWriter wr = null;
            try
            {
                XmlWriterSettings settings = new XmlWriterSettings();
                settings.Indent = true;
                settings.IndentChars = "\t";
                wr = XmlWriter.Create(ms, settings);
                wr.WriteStartDocument();
                wr.WriteStartElement(MediaFormat.MediaCollectionTag, MediaFormat.NameSpace);
                wr.WriteAttributeString(MediaFormat.MediaCollectionAttributeVersion, this.MyVersion.ToString());
                // The timestamp is formatted with the current culture, so its text varies with
                // machine settings; ReadXML ignores it.
                wr.WriteAttributeString(MediaFormat.MediaCollectionAttributeTimeStamp, DateTime.Now.ToLocalTime().ToString());
                wr.WriteStartElement(MediaFormat.MediaTypeCollectionTag, MediaFormat.NameSpace);

                List<string> mts = this.MyMediaTypeList;
                if (mts != null && mts.Count > 0)
                {
                    for (int m = 0; m < mts.Count; m++)
                    {
                        // Null and empty entries are skipped, so the saved file can hold fewer
                        // items than the list.
                        if (mts[m] != null && mts[m].Length > 0)
                        {
                            wr.WriteStartElement(MediaFormat.MediaTypeTag);
                            wr.WriteValue(mts[m]);
                            wr.WriteEndElement();
                        }
                    }
                }
                // Closes the collection element first, then the root element.
                wr.WriteEndElement();
                wr.WriteEndElement();
                wr.WriteEndDocument();
            }
            catch (Exception)
            {
                return false;
            }
            finally
            {
                if (wr != null)
                {
                    wr.Close();
                }
            }

            return true;
        }
        /// <summary>
        /// Returns false when the file cannot be opened or ReadXML fails; in both cases the current
        /// list is left as it was.
        /// </summary>
        public bool ReadConfiguration(string path)
        {
            FileStream fs = null;
            try
            {
                fs = new FileStream(path, FileMode.Open, FileAccess.Read);
                if (!this.ReadXML(fs))
                {
                    return false;
                }
            }
            catch (Exception)
            {
                return false;
            }
            finally
            {
                if (fs != null)
                {
                    fs.Close();
                }
            }

            return true;
        }

        public bool ReadXML(Stream ms)
        {
            XmlReader rd = null;
            try
            {
                XmlReaderSettings settings = new XmlReaderSettings();
                settings.IgnoreWhitespace = true;
                rd = XmlReader.Create(ms, settings);
                // ReadToDescendant matches on the element's qualified name, and the root element
                // and then the collection element must both be present or the method returns
                // false.
                if (!rd.ReadToDescendant(MediaFormat.MediaCollectionTag))
                {
                    return false;
                }


                if (!rd.ReadToDescendant(MediaFormat.MediaTypeCollectionTag))
                {
                    return false;
                }

                List<string> mtList = new List<string>();
                // A collection with no type elements still succeeds and leaves the list empty.
                if (rd.ReadToDescendant(MediaFormat.MediaTypeTag))
                {
                    // ReadElementContentAsString consumes each element and stops on the next node.
                    // With whitespace ignored, that node is either the next type element or the
                    // collection's end tag, whose different name ends the loop. A type element
                    // that contains child elements makes the call throw, and the method then
                    // returns false.
                    while (rd.Name == MediaFormat.MediaTypeTag)
                    {
                        string mtItem = rd.ReadElementContentAsString();
                        if (mtItem != null && mtItem.Length > 0)
                        {
                            // Example: content " mp3 " is stored as "MP3".
                            mtList.Add(mtItem.Trim().ToUpperInvariant());
                        }
                    }
                }
                mtList.Sort();// IList는 정렬안됨을 고려해야함. 하지만 List는 Sorting 지원.
                // The field is replaced only after every element has been read, so a parse failure
                // earlier keeps the previous list.
                this.MyMediaTypeList = new List<string>();
                for (int s = 0; s < mtList.Count; s++)
                    this.MyMediaTypeList.Add(mtList[s]);
            }
            catch (Exception)
            {
                return false;
            }
            finally
            {
                if (rd != null)
                {
                    rd.Close();
                }
            }

            return true;
        }
    }
}
