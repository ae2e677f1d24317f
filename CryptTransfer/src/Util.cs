/*
 * Static helpers for validating and resolving IP addresses, checking characters in user IDs and
 * passwords, encoding text as UTF-8 for the serial protocol, and listing COM ports. The port list
 * comes from WMI Plug and Play entities whose names contain a COM port in parentheses. CodeName
 * pairs a code with a display name, and here it carries the port name and the full device name.
 */
using System;
using System.Collections.Generic;
using System.Management;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;

namespace belnofen.security.dl30.CryptTransfer
{
    public class CodeName
    {
        public virtual string Code { get; set; }
        public virtual string Name { get; set; }
        public CodeName(string Code, string Name)
        {
            this.Code = Code;
            this.Name = Name;
        }
    }
    public static class Util
    {
        //白リストだと特別文字を含まれるアプリケーションがある
        public const string SV_UID_PASS = @"[^a-zA-Z0-9_]+";
        /// <summary>
        /// Matches runs of characters in the listed ranges, which include the UTF-16 surrogate
        /// halves D800–DFFF and the private-use area E000–F8FF.
        /// </summary>
        public const string SV_SURROGATE = @"[\u2600-\u26FF\u0530-\u058F\u0A00-\u0A7F\uD800-\uDBFF\uDC00-\uDFFF\uE000-\uF8FF]+";

        /// <summary>
        /// Matches runs of single quote, double quote or backslash.
        /// </summary>
        public const string SV_SPCL1 = "['\"\\\\]+";
        
   
   public static string ValidIpAddr(string val)
        {
            string res = "0.0.0.0";

            try
            {
                res = IPAddress.Parse(val).ToString();
            }
            catch
            {
                res = "";
            }

            return res;

        }
   /// <summary>
   /// A literal address skips DNS. A host name resolves to the first address in the list, and a
   /// failed lookup or an empty list gives "".
   /// </summary>
   public static string GetIPAddressString(string target)
        {
            IPAddress result = null;
            if (!IPAddress.TryParse(target, out result))
            {
                IPAddress[] ips = null;

                try
                {
                    ips = Dns.GetHostEntry(target).AddressList;
                }
                catch
                {
                    ips = new IPAddress[] { };
                }

                if (ips.Length != 0)
                {
                    result = ips[0];
                }
                else
                {
                    result = null;
                }
            }
            return result == null ? "" : result.ToString();
        }


        public static bool IsUidPass(string str)
        {
            MatchCollection mc;

            return IsUidPass(str, out mc);
        }

        public static bool IsUidPass(string str, out MatchCollection mc)
        {
            bool flg;
            mc = null;
            // SV_UID_PASS matches any character other than ASCII letters, digits and underscore.
            // So "user_1" and "" pass, "a-b" fails, and null fails because Matches throws.
            Regex regex = new Regex(SV_UID_PASS);

            try
            {
                mc = regex.Matches(str);

                flg = (mc.Count > 0) ? false : true;
            }
            catch
            {
                flg = false;
            }

            return flg;

        }
        /// <summary>
        /// UTF-8 without a byte order mark; getBytes maps null to an empty array, and "é" becomes
        /// two bytes.
        /// </summary>
        static readonly Encoding sendFileEnc = new UTF8Encoding(false);
        public static byte[] getBytes(string value)
        {
            return Util.sendFileEnc.GetBytes(value ?? string.Empty);
        }
        public static List<CodeName> UsbPortList
        {
            get
            {
                List<CodeName> list = new List<CodeName>();
                // Captures COM1 to COM999 inside parentheses; when a name contains several matches
                // the last one is used. "USB Serial Device (COM3)" gives code "COM3".
                Regex comRe = new Regex(@"\((COM[1-9][0-9]{0,2})\)");
                // The class, its instance collection and each instance hold WMI resources, so
                // all three are disposed once read.
                using (ManagementClass pnpClass = new ManagementClass("Win32_PnPEntity"))
                using (ManagementObjectCollection instances = pnpClass.GetInstances())
                {
                    foreach (ManagementBaseObject item in instances)
                    {
                        string Name = Convert.ToString(item.GetPropertyValue("Name"));
                        item.Dispose();
                        MatchCollection matches = comRe.Matches(Name);
                        if (matches.Count > 0)
                        {
                            list.Add(new CodeName(matches[matches.Count - 1].Groups[1].Value, Name));
                        }
                    }
                }
                return list;
            }
        }
    }
}
