/*
 * Holds one CA's subject fields, its issued Cert list, some state flags and a path. The
 * constructor gives each instance a new GUID string as ID plus fixed defaults. DeepCopy builds an
 * independent twin by copying every field and cloning each Cert.
 */
using System;
using System.Collections.Generic;

namespace belnofen.security.dl30.LCA
{
    [Serializable()]
    public class LCA
    {

        public string ID { get; set; }

        public string CAName { get; set; }

        public string C { get; set; }

        public string ST { get; set; }

        public string L { get; set; }

        public string O { get; set; }

        public string OU { get; set; }

        public string CN { get; set; }

        public List<Cert> Certs { get; set; }

        public bool IsEmpty { get; set; }

        public string Path { get; set; }

        public bool IsLangSet { get; set; }

        public bool IsLangEn { get; set; }

        /// <summary>
        /// IsLangSet and IsLangEn stay at their false default. Every string field gets a non-null
        /// starting value, so a fresh LCA passed to Subject yields no null parts.
        /// </summary>
        public LCA()
        {
            this.ID = Guid.NewGuid().ToString();
            this.CAName = "";
            this.C = "JP";
            this.ST = "Osaka";
            this.L = "";
            this.O = "";
            this.OU = "";
            this.CN = "LCA-DL30";
            this.Certs = new List<Cert>();
            this.Path = "";
            this.IsEmpty = true;
        }

        public LCA DeepCopy()
        {
            // The new LCA's constructor supplies fresh lists and defaults, which the assignments
            // below replace.
            LCA cloneObj = new LCA();
            // ID replaces the GUID the constructor just generated, so the copy and the source
            // share one ID.
            cloneObj.ID = this.ID;
            cloneObj.CAName = this.CAName;
            cloneObj.C = this.C;
            cloneObj.ST = this.ST;
            cloneObj.L = this.L;
            cloneObj.O = this.O;
            cloneObj.OU = this.OU;
            cloneObj.CN = this.CN;
            cloneObj.IsLangSet = this.IsLangSet;
            cloneObj.IsLangEn = this.IsLangEn;
            cloneObj.Path = this.Path;
            cloneObj.IsEmpty = this.IsEmpty;
            foreach (Cert c in this.Certs)
            {
                // Each Cert is cloned on its own so the copy shares no certificate lists with the
                // source.
                cloneObj.Certs.Add(c.DeepCopy());
            }
            return cloneObj;
        }

    }
}
