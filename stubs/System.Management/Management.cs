// Stand-in for the framework's System.Management (WMI), which Mono does not implement. It holds
// only what Util.UsbPortList calls: the class Win32_PnPEntity lists one device per serial port
// found as a COM<n> entry in the current directory, the name Mono's SerialPort opens. It holds
// no WMI resources, so Dispose has nothing to release.
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;

namespace System.Management
{
    public class ManagementBaseObject : IDisposable
    {
        private readonly string _name;

        internal ManagementBaseObject(string name)
        {
            _name = name;
        }

        public object GetPropertyValue(string propertyName)
        {
            return propertyName == "Name" ? _name : null;
        }

        public void Dispose()
        {
        }
    }

    public class ManagementObjectCollection : List<ManagementBaseObject>, IDisposable
    {
        public void Dispose()
        {
        }
    }

    public class ManagementClass : IDisposable
    {
        private readonly string _path;

        public ManagementClass(string path)
        {
            _path = path;
        }

        public ManagementObjectCollection GetInstances()
        {
            ManagementObjectCollection list = new ManagementObjectCollection();
            if (_path != "Win32_PnPEntity")
                return list;
            string[] entries = Directory.GetFileSystemEntries(".");
            Array.Sort(entries, StringComparer.Ordinal);
            foreach (string entry in entries)
            {
                string name = Path.GetFileName(entry);
                if (Regex.IsMatch(name, @"^COM[1-9][0-9]{0,2}$"))
                    list.Add(new ManagementBaseObject("USB Serial Device (" + name + ")"));
            }
            return list;
        }

        public void Dispose()
        {
        }
    }
}
