/*
 * Holds one certificate request: its common name, its DNS names and IP addresses for the subject
 * alternative names, a path and an empty flag. A new instance gets a fresh GUID as ID and starts
 * out empty.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace belnofen.security.dl30.LCA
{
    [Serializable()]
    public class Cert
    {
        public string ID { get; set; }

        public string CN { get; set; }

        public List<string> Domains { get; set; }

        public List<string> Addrs { get; set; }

        public bool IsEmpty { get; set; }

        public string Path { get; set; }

        public Cert()
        {
            this.ID = Guid.NewGuid().ToString();
            this.CN = "";
            this.Domains = new List<string>();
            this.Addrs = new List<string>();
            this.Path = "";
            this.IsEmpty = true;
        }

        /// <summary>
        /// Keeps the same ID and copies both lists into new lists, so adding to or removing from
        /// the copy's Domains or Addrs leaves the original unchanged.
        /// </summary>
        public Cert DeepCopy()
        {
            Cert cloneObj = new Cert();
            cloneObj.ID = this.ID;
            cloneObj.CN = this.CN;
            cloneObj.Domains.AddRange(this.Domains.ToArray());
            cloneObj.Addrs.AddRange(this.Addrs.ToArray());
            cloneObj.IsEmpty = this.IsEmpty;
            cloneObj.Path = this.Path;
            return cloneObj;
        }


    }
}
