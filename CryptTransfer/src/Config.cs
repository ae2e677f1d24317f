/*
 * Holds the dialog's saved connection settings and reads or writes them as XML with XmlSerializer.
 * Load gives defaults when the file is missing, and Save overwrites the whole file.
 */
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;
using System.IO;

namespace belnofen.security.dl30.CryptTransfer
{
	public class Config
	{
        /// <summary>
        /// Reads with DTD processing prohibited and no resolver. A malformed file makes Deserialize
        /// throw InvalidOperationException to the caller.
        /// </summary>
        public static Config Load(string path)
        {
			Config ret = null;
            FileInfo fi = new FileInfo(path);
            if(fi.Exists)
            using (StreamReader sr = new StreamReader(fi.FullName))
            using (XmlReader xr = XmlReader.Create(sr, new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null }))
            {
                XmlSerializer xs = new XmlSerializer(typeof(Config));
                ret = (Config)xs.Deserialize(xr);
            }
            else
            {
                ret = new Config();
            }
            return ret;
        }

        public static void Save(string path, Config conf)
        {
            using (StreamWriter sw = new StreamWriter(path))
            {
                XmlSerializer xs = new XmlSerializer(typeof(Config));
                xs.Serialize(sw, conf);
            }
        }

        /// <summary>
        /// The address history is oldest first; DTransfer moves the address in use to the end and
        /// keeps at most eight entries.
        /// </summary>
        public List<string> IPAddrs { get { return _ipaddr; } set { _ipaddr = value; } }
        public int Port { get { return _port; } set { _port = value; } }
        private List<string> _ipaddr = new List<string>();
        /// <summary>
        /// This is the port a fresh Config offers when no file exists yet.
        /// </summary>
        private int _port = 30341;

        private bool _useusbport = false;
        public bool UseUsbPort { get { return _useusbport; } set { _useusbport = value; } }

        private string _selectedusbport = "";
        public string SelectedUsbPort { get { if (_selectedusbport == "") return string.Empty; return _selectedusbport; } set { _selectedusbport = value; } }
    }
}
