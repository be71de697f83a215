/*
 * Sends a licence key to a remote key service and reads its answer. Register, Validate and
 * UnRegister each join the base address, an action word, the product part and the key into one
 * URI. RetrieveUri fetches that URI with WebClient and hands the reply to ReadXml, which stores
 * the text of the first status element in Status. Each call returns false if the request, the XML
 * parse or the search for that element fails, and true otherwise, whatever Status then says.
 */
using System;
using System.Configuration;
using System.IO;
using System.Xml;
using System.Net;
using System.Management;

namespace DalteLix.Plimus
{
    public class PlimusManager
    {
        string BASEURI   = "https://www.plimus.com/jsp/validateKey.jsp?action=";
        string PRODUCTID = "&productId=YOUR_PRODUCT_ID&key=";
        string REGISTER  = "REGISTER";
        string VALIDATE  = "VALIDATE";
        string UNREGISTER= "UNREGISTER";

        string Key = "";
        string MachineID = "";

        public string Status = "";

        public PlimusManager(string k)
        {
            Key = k;
            // The LicenceServer setting in the program's .config replaces BASEURI; empty or absent
            // keeps it.
            string server = ConfigurationManager.AppSettings["LicenceServer"];
            if (!String.IsNullOrEmpty(server))
                BASEURI = server;
        }

        public bool Register()
        {
            // The action word and PRODUCTID are appended straight after BASEURI, so a
            // LicenceServer value must likewise end where the action value goes.
            string uri = BASEURI + REGISTER + PRODUCTID + Key;
            return RetrieveUri(uri);
        }

        public bool Validate()
        {
            string uri = BASEURI + VALIDATE + PRODUCTID + Key;
            return RetrieveUri(uri);
        }

        public bool UnRegister()
        {
            string uri = BASEURI + UNREGISTER + PRODUCTID + Key;
            return RetrieveUri(uri);
        }

        private bool RetrieveUri(string uri)
        {
            Stream itm = null;    

            try
            {
                WebClient web = new WebClient();
                itm = web.OpenRead(uri);

                return ReadXml(itm);
            }
            catch(Exception)
            {
                // A failed request returns false and leaves Status as it was.
                return false;
            }
            finally
            {
                if (itm != null)
                    itm.Close();
            }
        }

        private bool ReadXml(Stream ms)
        {
            XmlReader reader = null;

            try
            {
                XmlReaderSettings settings = new XmlReaderSettings();
                settings.IgnoreWhitespace = true;

                reader = XmlReader.Create(ms, settings);

                // Finds the first element of that name anywhere in the reply, the root included.
                if (!reader.ReadToDescendant(PlimusFormat.StatusTag))
                    return false;

                Status = reader.ReadElementContentAsString();
            }
            catch(Exception)
            {
                return false;
            }
            finally
            {
                if (reader != null)
                    reader.Close();
            }

            return true;
        }
    }
}
