/*
 * Saves and loads a settings snapshot as indented XML, with the password RC2-encrypted and
 * base64-encoded. ConfigManager holds one ConfigState: GetState hands out clones and SetState
 * replaces it. WriteConfiguration opens a file and passes it to WriteXML. WriteXML encrypts the
 * password through EncryptString, then writes groups for mouse and quick keys, phone, display,
 * system, context menu, advanced and player settings. ReadConfiguration and ReadXML walk the same
 * groups in the same order, write each value straight into the held state, and decrypt the
 * password last through DecryptString. The encrypt, decrypt, read and write methods catch
 * exceptions inside their try blocks and return false.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Xml;
using System.Drawing;

namespace DalteLix.Config
{
	public class ConfigManager
	{
		/// <summary>
		/// Both EncryptString and DecryptString pass KEY and IV to the RC2 provider, so the two
		/// methods must always use the same values or stored passwords will not decrypt.
		/// </summary>
		byte[] KEY = { 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00 };
		byte[] IV = { 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00 };
		/// <summary>
		/// Chunk size in bytes for pulling the base64 password out of the XML. For example, 8
		/// encrypted bytes come back as reads of 5 and 3, and the following read of 0 ends the
		/// loop.
		/// </summary>
		const int BUFFERSIZE = 5;
		/// <summary>
		/// WriteXML writes this as the root's version attribute; ReadXML neither reads nor checks
		/// it.
		/// </summary>
		int MyVersion;

		UrWmpService MyUrWmpService;
		ConfigState MyConfigState;
		int MyQuickKeyCount;

		/// <summary>
		/// Starts with a default state sized by quickKeyCount, so a state exists before any ReadXML
		/// or SetState call.
		/// </summary>
		public ConfigManager(UrWmpService bsvr, int ver, int quickKeyCount)
		{
			MyUrWmpService = bsvr;
			MyVersion = ver;
			MyQuickKeyCount = quickKeyCount;
			MyConfigState = new ConfigState(MyQuickKeyCount);
		}
		/// <summary>
		/// Stores the given state without the clone that GetState makes. After SetState(null),
		/// WriteXML and ReadXML return false because they use the state inside their try blocks,
		/// while GetState falls back to a new default.
		/// </summary>
		public void SetState(ConfigState cs)
		{
			MyConfigState = cs;
		}
		/// <summary>
		/// Returns a clone rather than the held object. With no held state it builds a fresh
		/// default sized by MyQuickKeyCount.
		/// </summary>
		public ConfigState GetState()
		{
			if (MyConfigState != null)
			{
				return MyConfigState.Clone();
			}
			return new ConfigState(MyQuickKeyCount);
		}
		/// <summary>
		/// Encrypts through a CryptoStream over a MemoryStream. BinaryWriter.Write stores the
		/// string with a length prefix, which is the format DecryptString's ReadString expects.
		/// Null or empty input returns true with output null, and an exception in the try returns
		/// false. Example: "abc" becomes a 1-byte length plus 3 UTF-8 bytes, padded to one 8-byte
		/// RC2 block.
		/// </summary>
		public bool EncryptString(string input, ref byte [] output)
		{
			CryptoStream cs = null;
			BinaryWriter bw = null;
			MemoryStream ds = null;
			output = null;
			try
			{
				if (input == null)
				{
					return true;
				}
				if (input.Length == 0)
				{
					return true;
				}
				ds = new MemoryStream();
				RC2CryptoServiceProvider rc2CSP = new RC2CryptoServiceProvider();
				ICryptoTransform encryptor = rc2CSP.CreateEncryptor(KEY, IV);
				cs = new CryptoStream(ds, encryptor, CryptoStreamMode.Write);
				bw = new BinaryWriter(cs);
				bw.Write(input);
				bw.Flush();
				// Pads and writes the last block before ToArray copies the buffer; without this
				// call the final block would be missing from output.
				cs.FlushFinalBlock();
				output = ds.ToArray();
			}
			catch (Exception )
			{
				return false;
			}
			finally
			{
				// Closing the writer also closes the crypto and memory streams beneath it, so the
				// later Close calls have no further effect.
				if (bw != null)
				{
					bw.Close();
				}
				if (cs != null)
				{
					cs.Close();
				}
				if (ds != null)
				{
					ds.Close();
				}
			}
			return true;
		}
		/// <summary>
		/// Reverses EncryptString: it rewinds ms, decrypts with the same KEY and IV, and reads one
		/// length-prefixed string. Null or empty ms returns true with output "" and leaves ms open.
		/// Otherwise ms is closed on the way out, so the caller must not use it again.
		/// </summary>
		public bool DecryptString(MemoryStream ms, ref string output)
		{
			CryptoStream cs = null;
			BinaryReader br = null;
			output = "";
			if (ms == null)
			{
				return true;
			}
			if (ms.Length == 0)
			{
				return true;
			}
			try
			{
				// ReadXML passes a stream it has just written to, positioned at its end. Without
				// the rewind, nothing would be read.
				ms.Position = 0;
				RC2CryptoServiceProvider rc2CSP = new RC2CryptoServiceProvider();
				ICryptoTransform decryptor = rc2CSP.CreateDecryptor(KEY, IV);
				cs = new CryptoStream(ms, decryptor, CryptoStreamMode.Read);
				br = new BinaryReader(cs);
				output = br.ReadString();
			}
			catch (Exception )
			{
				return false;
			}
			finally
			{
				if (br != null)
				{
					br.Close();
				}
				if (cs != null)
				{
					cs.Close();
				}
				if (ms != null)
				{
					ms.Close();
				}
			}
			return true;
		}
		/// <summary>
		/// FileMode.Create truncates an existing file before WriteXML runs, so a failure partway
		/// leaves an empty or partial file. The file is closed here because the XmlWriter created
		/// in WriteXML does not close its output stream.
		/// </summary>
		public bool WriteConfiguration(string path)
		{
			FileStream fs = null;
			try
			{
				fs = new FileStream(path, FileMode.Create, FileAccess.Write);
				if (!WriteXML(fs))
				{
					return false;
				}
			}
			catch (Exception )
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
		/// <summary>
		/// Encrypts the password before writing anything, so a failed encryption returns false with
		/// the stream untouched. A non-empty password that encrypts to null or to no bytes also
		/// returns false. Later failures, such as a quick key that is not found, return false after
		/// part of the document is already in ms.
		/// </summary>
		public bool WriteXML(Stream ms)
		{
			XmlWriter writer = null;
			try
			{
				byte [] pdata = null;
				if (MyConfigState.Password != null && MyConfigState.Password.Length > 0)
				{
					byte[] data = null;
					if (!EncryptString(MyConfigState.Password, ref data))
					{
						return false;
					}
					if (data == null)
					{
						return false;
					}
					if (data.Length == 0)
					{
						return false;
					}
					pdata = data;
				}
				XmlWriterSettings set = new XmlWriterSettings();
				set.Indent = true;
				set.IndentChars = "\t";
				writer = XmlWriter.Create(ms, set);
				writer.WriteStartDocument();
				writer.WriteStartElement(ConfigFormat.ConfigCollectionTag, ConfigFormat.NameSpace);
				// The timestamp uses the current culture's date format. Like the version, ReadXML
				// does not read it back.
				writer.WriteAttributeString(ConfigFormat.ConfigCollectionAttributeVersion, MyVersion.ToString());
				writer.WriteAttributeString(ConfigFormat.ConfigCollectionAttributeTimeStamp, DateTime.Now.ToLocalTime().ToString());

				writer.WriteStartElement(ConfigFormat.MouseCollectionTag);
					writer.WriteStartElement(ConfigFormat.MouseSpeedTag);
					writer.WriteValue(MyConfigState.MouseSpeed);
					writer.WriteEndElement(); // (ConfigFormat.MouseSpeed);
					writer.WriteStartElement(ConfigFormat.MouseAccelerationTag);
					writer.WriteValue(MyConfigState.MouseAcceleration);
					writer.WriteEndElement(); // (ConfigFormat.MouseAcceleration);
					writer.WriteStartElement(ConfigFormat.QuicKeyCollectionTag);
					// Writes one QuickKey element per index from 0 to GetQuickKeyCount() - 1, each
					// with its index in the ID attribute. ReadXML places each value by that
					// attribute, not by element order.
					for (int i = 0; i < MyConfigState.GetQuickKeyCount(); i++)
					{
						bool qfound = false;
						writer.WriteStartElement(ConfigFormat.QuickKeyTag);
						writer.WriteAttributeString(ConfigFormat.QuickKeyAttributeID, i.ToString());
						writer.WriteValue(MyConfigState.GetQuickKey(i, ref qfound));
						if (!qfound)
						{
							return false;
						}
						writer.WriteEndElement();
					}
					writer.WriteEndElement(); // (ConfigFormat.QuicKeyCollection);
				writer.WriteEndElement(); // (ConfigFormat.MouseCollection);

				writer.WriteStartElement(ConfigFormat.PhoneCollectionTag);
					writer.WriteStartElement(ConfigFormat.PasswordTag);
                    // With no password, the Password element is written empty; ReadXML then
                    // collects no bytes and sets Password to "".
                    if (pdata != null && pdata.Length > 0)
                    {
                        writer.WriteBase64(pdata, 0, pdata.Length);
                    }
					writer.WriteEndElement(); // (ConfigFormat.Password);
					writer.WriteStartElement(ConfigFormat.PageSizeTag);
					writer.WriteValue(MyConfigState.PageSize);
					writer.WriteEndElement(); // (ConfigFormat.PageSize);
					writer.WriteStartElement(ConfigFormat.IdleDisconnectTag);
					writer.WriteValue(MyConfigState.IdleDisconnect);
					writer.WriteEndElement(); // (ConfigFormat.IdleDisconnect);
				writer.WriteEndElement(); // (ConfigFormat.PhoneCollection);

				writer.WriteStartElement(ConfigFormat.DisplayCollectionTag);
					writer.WriteStartElement(ConfigFormat.DisplayTimeTag);
					writer.WriteValue(MyConfigState.DisplayTime);
					writer.WriteEndElement(); // (ConfigFormat.DisplayTime);
					writer.WriteStartElement(ConfigFormat.ForeColorTag);
					// Colors are stored as signed 32-bit ARGB integers, which ReadXML turns back
					// into colors with Color.FromArgb.
					writer.WriteValue(MyConfigState.ForeColor.ToArgb());
					writer.WriteEndElement(); // (ConfigFormat.ForeColor);
					writer.WriteStartElement(ConfigFormat.ForeOpacityTag);
					writer.WriteValue(MyConfigState.ForeOpacity);
					writer.WriteEndElement(); // (ConfigFormat.ForeOpacity);
					writer.WriteStartElement(ConfigFormat.BackColorTag);
					writer.WriteValue(MyConfigState.BackColor.ToArgb());
					writer.WriteEndElement(); // (ConfigFormat.BackColor);
					writer.WriteStartElement(ConfigFormat.BackOpacityTag);
					writer.WriteValue(MyConfigState.BackOpacity);
					writer.WriteEndElement(); // (ConfigFormat.BackOpacity);
				writer.WriteEndElement(); // (ConfigFormat.DisplayCollection);

				writer.WriteStartElement(ConfigFormat.SystemCollectionTag);
					writer.WriteStartElement(ConfigFormat.AutoStartTag);
					writer.WriteValue(MyConfigState.AutoStart);
					writer.WriteEndElement(); // (ConfigFormat.AutoStart);
					writer.WriteStartElement(ConfigFormat.WmpPluginTag);
					writer.WriteValue(MyConfigState.WmpPlugin);
					writer.WriteEndElement(); // (ConfigFormat.WmpPlugin);
				writer.WriteEndElement(); // (ConfigFormat.SystemCollection);
				writer.WriteStartElement(ConfigFormat.ContextMenuCollectionTag);
					writer.WriteStartElement(ConfigFormat.OnScreenDisplayTag);
					writer.WriteValue(MyConfigState.OnScreenDisplay);
					writer.WriteEndElement(); // (ConfigFormat.OnScreenDisplay);
					writer.WriteStartElement(ConfigFormat.ConnectionsDisableTag);
					writer.WriteValue(MyConfigState.ConnectionsDisable);
					writer.WriteEndElement(); // (ConfigFormat.ConnectionsDisable);
					writer.WriteStartElement(ConfigFormat.OSDStandaloneTag);
					writer.WriteValue(MyConfigState.OSDStandalone);
					writer.WriteEndElement(); // (ConfigFormat.OSDStandalone);
					writer.WriteStartElement(ConfigFormat.ScreenSaverDisableTag);
					writer.WriteValue(MyConfigState.ScreenSaverDisable);
					writer.WriteEndElement(); // (ConfigFormat.ScreenSaverDisable);
					writer.WriteStartElement(ConfigFormat.StandByDisableTag);
					writer.WriteValue(MyConfigState.StandByDisable);
					writer.WriteEndElement(); // (ConfigFormat.StandByDisable);
				writer.WriteEndElement(); // (ConfigFormat.ContextMenuCollection);

				writer.WriteStartElement(ConfigFormat.AdvanceCollectionTag);
					writer.WriteStartElement(ConfigFormat.RunCountTag);
					writer.WriteValue(MyConfigState.RunCount);
					writer.WriteEndElement(); // (ConfigFormat.RunCount);
					writer.WriteStartElement(ConfigFormat.SkipStepTag);
					writer.WriteValue(MyConfigState.SkipStep);
					writer.WriteEndElement(); // (ConfigFormat.SkipStep);
					writer.WriteStartElement(ConfigFormat.FadeTimeTag);
					writer.WriteValue(MyConfigState.FadeTime);
					writer.WriteEndElement(); // (ConfigFormat.FadeTime);
					writer.WriteStartElement(ConfigFormat.DisplayIntervalTag);
					writer.WriteValue(MyConfigState.DisplayInterval);
					writer.WriteEndElement(); // (ConfigFormat.DisplayInterval);
					writer.WriteStartElement(ConfigFormat.DisplayRenderTag);
					writer.WriteValue(MyConfigState.DisplayRender);
					writer.WriteEndElement(); // (ConfigFormat.DisplayRender);
					writer.WriteStartElement(ConfigFormat.MouseIntervalTag);
					writer.WriteValue(MyConfigState.MouseInterval);
					writer.WriteEndElement(); // (ConfigFormat.MouseInterval);
					writer.WriteStartElement(ConfigFormat.OSDScrollSpeedTag);
					writer.WriteValue(MyConfigState.OSDScrollSpeed);
					writer.WriteEndElement(); // (ConfigFormat.OSDScrollSpeed);
					writer.WriteStartElement(ConfigFormat.OSDScrollStartTag);
					writer.WriteValue(MyConfigState.OSDScrollStart);
					writer.WriteEndElement(); // (ConfigFormat.OSDScrollStart);
				writer.WriteEndElement(); // (ConfigFormat.AdvanceCollection);

				writer.WriteStartElement(ConfigFormat.PlayerCollectionTag);
					writer.WriteStartElement(ConfigFormat.SkippingTag);
					writer.WriteValue(MyConfigState.SkippingEnable);
					writer.WriteEndElement(); // (ConfigFormat.SkippingEnable);
					writer.WriteStartElement(ConfigFormat.MasterVolumeTag);
					writer.WriteValue(MyConfigState.MasterVolumeEnable);
					writer.WriteEndElement(); // (ConfigFormat.MasterVolumeEnable);
					writer.WriteStartElement(ConfigFormat.MediaListTag);
					writer.WriteValue(MyConfigState.MediaListEnable);
					writer.WriteEndElement(); // (ConfigFormat.MediaListEnable);
					writer.WriteStartElement(ConfigFormat.OSDScrollEnableTag);
					writer.WriteValue(MyConfigState.OSDScrollEnable);
					writer.WriteEndElement(); // (ConfigFormat.OSDScrollEnable);
				writer.WriteEndElement(); // (ConfigFormat.PlayerCollection);

				writer.WriteEndElement(); // (ConfigFormat.ConfigCollection);
				writer.WriteEndDocument();
			}
			catch (Exception )
			{
				return false;
			}
			finally
			{
				if (writer != null)
				{
					writer.Close();
				}
			}
			return true;
		}
		/// <summary>
		/// Opens the file read-only and hands it to ReadXML; a missing file or any exception
		/// returns false. The file is closed here because the XmlReader does not close its input
		/// stream.
		/// </summary>
		public bool ReadConfiguration(string path)
		{
			FileStream fs = null;
			try
			{
				fs = new FileStream(path, FileMode.Open, FileAccess.Read);
				if (!ReadXML(fs))
				{
					return false;
				}
			}
			catch (Exception )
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
		/// <summary>
		/// Reads a document written by WriteXML straight into the held state, so values read before
		/// a failure stay changed. Groups are found by name with ReadToFollowing, but inside a
		/// group each ReadElementContentAs call requires the next element to carry the given name.
		/// Fields must therefore appear in WriteXML's order; a missing or reordered field throws,
		/// and the method returns false.
		/// </summary>
		public bool ReadXML(Stream ms)
		{
			XmlReader reader = null;
			try
			{
				XmlReaderSettings set = new XmlReaderSettings();
				// Skips the indenting whitespace so that after each read the reader sits directly
				// on the next element; the QuickKey loop's name check depends on this.
				set.IgnoreWhitespace = true;
				reader = XmlReader.Create(ms, set);

				if (!reader.ReadToDescendant(ConfigFormat.ConfigCollectionTag, ConfigFormat.NameSpace))
				{
					return false;
				}
				if (!reader.ReadToDescendant(ConfigFormat.MouseCollectionTag, ConfigFormat.NameSpace))
				{
					return false;
				}
				if (!reader.ReadToDescendant(ConfigFormat.MouseSpeedTag, ConfigFormat.NameSpace))
				{
					return false;
				}
				MyConfigState.MouseSpeed = reader.ReadElementContentAsInt(ConfigFormat.MouseSpeedTag, ConfigFormat.NameSpace);
				MyConfigState.MouseAcceleration = reader.ReadElementContentAsInt(ConfigFormat.MouseAccelerationTag, ConfigFormat.NameSpace);

				// The QuickKey search passes no namespace and so matches on the qualified name. An
				// empty quick-key collection, as WriteXML produces when the count is 0, makes this
				// search fail and returns false.
				if (!reader.ReadToDescendant(ConfigFormat.QuickKeyTag))
				{
					return false;
				}
				// Loops while the reader stands on a QuickKey element and stops at the
				// collection's end tag. An entry is applied only if its ID is in 0 to
				// GetQuickKeyCount() - 1 and its value is in 0 to KEYLIST.Length - 1; other
				// entries are skipped silently. For example, with 4 keys an entry with ID 5
				// changes nothing.
				while (reader.Name == ConfigFormat.QuickKeyTag)
				{
					reader.MoveToAttribute(ConfigFormat.QuickKeyAttributeID);
					// ReadContentAsInt reads the ID attribute's value, and MoveToElement returns
					// to the element so its content can be read next.
					int qindex = reader.ReadContentAsInt();
					reader.MoveToElement();
					int qvalue = reader.ReadElementContentAsInt(ConfigFormat.QuickKeyTag, ConfigFormat.NameSpace);
					if (qindex >= 0 && qindex < MyConfigState.GetQuickKeyCount() &&
						qvalue >= 0 && qvalue < Input.QuickKeyInfo.KEYLIST.Length)
					{
						if (!MyConfigState.SetQuickKey(qindex, qvalue))
						{
							return false;
						}
					}
				}

				if (!reader.ReadToFollowing(ConfigFormat.PhoneCollectionTag, ConfigFormat.NameSpace))
				{
					return false;
				}
				if (!reader.ReadToDescendant(ConfigFormat.PasswordTag, ConfigFormat.NameSpace))
				{
					return false;
				}
                MemoryStream pms = new MemoryStream();
                byte[] pdata = new byte[BUFFERSIZE];
                int size = 0;
                // Collects the encrypted password into pms in BUFFERSIZE chunks. The read that
                // returns 0 also moves the reader past the Password element onto PageSize. An
                // empty Password element leaves pms empty.
                while ((size = reader.ReadElementContentAsBase64(pdata, 0, BUFFERSIZE)) > 0)
                {
                    pms.Write(pdata, 0, size);
                }
				MyConfigState.PageSize = reader.ReadElementContentAsInt(ConfigFormat.PageSizeTag, ConfigFormat.NameSpace);
				MyConfigState.IdleDisconnect = reader.ReadElementContentAsInt(ConfigFormat.IdleDisconnectTag, ConfigFormat.NameSpace);

				if (!reader.ReadToFollowing(ConfigFormat.DisplayCollectionTag, ConfigFormat.NameSpace))
				{
					return false;
				}
				if (!reader.ReadToDescendant(ConfigFormat.DisplayTimeTag, ConfigFormat.NameSpace))
				{
					return false;
				}
				MyConfigState.DisplayTime = reader.ReadElementContentAsInt(ConfigFormat.DisplayTimeTag, ConfigFormat.NameSpace);
				MyConfigState.ForeColor = Color.FromArgb(reader.ReadElementContentAsInt(ConfigFormat.ForeColorTag, ConfigFormat.NameSpace));
				MyConfigState.ForeOpacity = reader.ReadElementContentAsInt(ConfigFormat.ForeOpacityTag, ConfigFormat.NameSpace);
				MyConfigState.BackColor = Color.FromArgb(reader.ReadElementContentAsInt(ConfigFormat.BackColorTag, ConfigFormat.NameSpace));
				MyConfigState.BackOpacity = reader.ReadElementContentAsInt(ConfigFormat.BackOpacityTag, ConfigFormat.NameSpace);

				if (!reader.ReadToFollowing(ConfigFormat.SystemCollectionTag, ConfigFormat.NameSpace))
				{
					return false;
				}
				if (!reader.ReadToDescendant(ConfigFormat.AutoStartTag, ConfigFormat.NameSpace))
				{
					return false;
				}
				MyConfigState.AutoStart = reader.ReadElementContentAsBoolean(ConfigFormat.AutoStartTag, ConfigFormat.NameSpace);
				MyConfigState.WmpPlugin = reader.ReadElementContentAsBoolean(ConfigFormat.WmpPluginTag, ConfigFormat.NameSpace);

				if (!reader.ReadToFollowing(ConfigFormat.ContextMenuCollectionTag, ConfigFormat.NameSpace))
				{
					return false;
				}
				if (!reader.ReadToDescendant(ConfigFormat.OnScreenDisplayTag, ConfigFormat.NameSpace))
				{
					return false; 
				}
				MyConfigState.OnScreenDisplay = reader.ReadElementContentAsInt(ConfigFormat.OnScreenDisplayTag, ConfigFormat.NameSpace);
				MyConfigState.ConnectionsDisable = reader.ReadElementContentAsBoolean(ConfigFormat.ConnectionsDisableTag, ConfigFormat.NameSpace);
				MyConfigState.OSDStandalone = reader.ReadElementContentAsBoolean(ConfigFormat.OSDStandaloneTag, ConfigFormat.NameSpace);
				MyConfigState.ScreenSaverDisable = reader.ReadElementContentAsBoolean(ConfigFormat.ScreenSaverDisableTag, ConfigFormat.NameSpace);
				MyConfigState.StandByDisable = reader.ReadElementContentAsBoolean(ConfigFormat.StandByDisableTag, ConfigFormat.NameSpace);

				if (!reader.ReadToFollowing(ConfigFormat.AdvanceCollectionTag, ConfigFormat.NameSpace))
				{
					return false;
				}
				if (!reader.ReadToDescendant(ConfigFormat.RunCountTag, ConfigFormat.NameSpace))
				{
					return false;
				}
				MyConfigState.RunCount = reader.ReadElementContentAsInt(ConfigFormat.RunCountTag, ConfigFormat.NameSpace);
				MyConfigState.SkipStep = reader.ReadElementContentAsInt(ConfigFormat.SkipStepTag, ConfigFormat.NameSpace);
				MyConfigState.FadeTime = reader.ReadElementContentAsInt(ConfigFormat.FadeTimeTag, ConfigFormat.NameSpace);
				MyConfigState.DisplayInterval = reader.ReadElementContentAsInt(ConfigFormat.DisplayIntervalTag, ConfigFormat.NameSpace);
				MyConfigState.DisplayRender = reader.ReadElementContentAsInt(ConfigFormat.DisplayRenderTag, ConfigFormat.NameSpace);
				MyConfigState.MouseInterval = reader.ReadElementContentAsInt(ConfigFormat.MouseIntervalTag, ConfigFormat.NameSpace);
				// OSDScrollSpeed is the only field read as a floating-point value.
				MyConfigState.OSDScrollSpeed = reader.ReadElementContentAsFloat(ConfigFormat.OSDScrollSpeedTag, ConfigFormat.NameSpace);
				MyConfigState.OSDScrollStart = reader.ReadElementContentAsInt(ConfigFormat.OSDScrollStartTag, ConfigFormat.NameSpace);

				if (!reader.ReadToFollowing(ConfigFormat.PlayerCollectionTag, ConfigFormat.NameSpace))
				{
					return false;
				}
				if (!reader.ReadToDescendant(ConfigFormat.SkippingTag, ConfigFormat.NameSpace))
				{
					return false;
				}
				MyConfigState.SkippingEnable = reader.ReadElementContentAsBoolean(ConfigFormat.SkippingTag, ConfigFormat.NameSpace);
				MyConfigState.MasterVolumeEnable = reader.ReadElementContentAsBoolean(ConfigFormat.MasterVolumeTag, ConfigFormat.NameSpace);
				MyConfigState.MediaListEnable = reader.ReadElementContentAsBoolean(ConfigFormat.MediaListTag, ConfigFormat.NameSpace);
				MyConfigState.OSDScrollEnable = reader.ReadElementContentAsBoolean(ConfigFormat.OSDScrollEnableTag, ConfigFormat.NameSpace);

                // The password is decrypted only after every other field has been read, and
                // DecryptString closes pms. With no stored bytes, Password ends up "" rather than
                // null.
                MyConfigState.Password = "";
                if (pms != null && pms.Length > 0)
                {
                    string password = "";
                    if (!DecryptString(pms, ref password))
                    {
                        return false;
                    }
                    MyConfigState.Password = password;
                }
			}
			catch (Exception )
			{
				return false;
			}
			finally
			{
				if (reader != null)
				{
					reader.Close();
				}
			}
			return true;
		}

	}
}
