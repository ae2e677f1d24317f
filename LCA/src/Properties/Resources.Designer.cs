namespace belnofen.security.dl30.LCA.Properties
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0"), System.Diagnostics.DebuggerNonUserCodeAttribute(), System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources
    {
        private static System.Resources.ResourceManager resourceMan;
        private static System.Globalization.CultureInfo resourceCulture;

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources()
        {
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if ((resourceMan == null))
                {
                    resourceMan = new System.Resources.ResourceManager("belnofen.security.dl30.LCA.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static System.Globalization.CultureInfo Culture
        {
            get
            {
                return resourceCulture;
            }
            set
            {
                resourceCulture = value;
            }
        }

        internal static string CA_NAME
        {
            get
            {
                return ResourceManager.GetString("CA_NAME", resourceCulture);
            }
        }

        internal static string chktype_bat
        {
            get
            {
                return ResourceManager.GetString("chktype_bat", resourceCulture);
            }
        }

        internal static string convtype_bat
        {
            get
            {
                return ResourceManager.GetString("convtype_bat", resourceCulture);
            }
        }

        internal static string DN_C
        {
            get
            {
                return ResourceManager.GetString("DN_C", resourceCulture);
            }
        }

        internal static string DN_CN
        {
            get
            {
                return ResourceManager.GetString("DN_CN", resourceCulture);
            }
        }

        internal static string DN_L
        {
            get
            {
                return ResourceManager.GetString("DN_L", resourceCulture);
            }
        }

        internal static string DN_O
        {
            get
            {
                return ResourceManager.GetString("DN_O", resourceCulture);
            }
        }

        internal static string DN_OU
        {
            get
            {
                return ResourceManager.GetString("DN_OU", resourceCulture);
            }
        }

        internal static string DN_ST
        {
            get
            {
                return ResourceManager.GetString("DN_ST", resourceCulture);
            }
        }

        internal static string ERR_CANT_DEC_PFX
        {
            get
            {
                return ResourceManager.GetString("ERR_CANT_DEC_PFX", resourceCulture);
            }
        }

        internal static string ERR_CANTREAD_DATABASE
        {
            get
            {
                return ResourceManager.GetString("ERR_CANTREAD_DATABASE", resourceCulture);
            }
        }

        internal static string ERR_DN_C
        {
            get
            {
                return ResourceManager.GetString("ERR_DN_C", resourceCulture);
            }
        }

        internal static string ERR_DN_CN
        {
            get
            {
                return ResourceManager.GetString("ERR_DN_CN", resourceCulture);
            }
        }

        internal static string ERR_DN_O
        {
            get
            {
                return ResourceManager.GetString("ERR_DN_O", resourceCulture);
            }
        }

        internal static string ERR_DN_ST
        {
            get
            {
                return ResourceManager.GetString("ERR_DN_ST", resourceCulture);
            }
        }

        internal static string ERR_INVALID_FILE
        {
            get
            {
                return ResourceManager.GetString("ERR_INVALID_FILE", resourceCulture);
            }
        }

        internal static string ERR_INVALID_VALUE
        {
            get
            {
                return ResourceManager.GetString("ERR_INVALID_VALUE", resourceCulture);
            }
        }

        internal static string ERR_NOTFOUND_LCA_CERT
        {
            get
            {
                return ResourceManager.GetString("ERR_NOTFOUND_LCA_CERT", resourceCulture);
            }
        }

        internal static string ERR_NOTFOUND_PKCS
        {
            get
            {
                return ResourceManager.GetString("ERR_NOTFOUND_PKCS", resourceCulture);
            }
        }

        internal static string ERR_NOTFOUND_UNIT_CERT
        {
            get
            {
                return ResourceManager.GetString("ERR_NOTFOUND_UNIT_CERT", resourceCulture);
            }
        }

        internal static string ERR_NOTFOUND_UNIT_KEY
        {
            get
            {
                return ResourceManager.GetString("ERR_NOTFOUND_UNIT_KEY", resourceCulture);
            }
        }

        internal static string ERR_TOOLARGEFILE
        {
            get
            {
                return ResourceManager.GetString("ERR_TOOLARGEFILE", resourceCulture);
            }
        }

        internal static string imppfx_bat
        {
            get
            {
                return ResourceManager.GetString("imppfx_bat", resourceCulture);
            }
        }

        internal static string index_txt
        {
            get
            {
                return ResourceManager.GetString("index_txt", resourceCulture);
            }
        }

        internal static byte[] libeay32_dll
        {
            get
            {
                return ((byte[])(ResourceManager.GetObject("libeay32_dll", resourceCulture)));
            }
        }

        internal static string license_txt
        {
            get
            {
                return ResourceManager.GetString("license_txt", resourceCulture);
            }
        }

        internal static string mk_bat
        {
            get
            {
                return ResourceManager.GetString("mk_bat", resourceCulture);
            }
        }

        internal static string mkca_bat
        {
            get
            {
                return ResourceManager.GetString("mkca_bat", resourceCulture);
            }
        }

        internal static string MSG_ALREADY_APPSTARTED
        {
            get
            {
                return ResourceManager.GetString("MSG_ALREADY_APPSTARTED", resourceCulture);
            }
        }

        internal static string MSG_C1
        {
            get
            {
                return ResourceManager.GetString("MSG_C1", resourceCulture);
            }
        }

        internal static string MSG_C2
        {
            get
            {
                return ResourceManager.GetString("MSG_C2", resourceCulture);
            }
        }

        internal static string MSG_CA_NAME1
        {
            get
            {
                return ResourceManager.GetString("MSG_CA_NAME1", resourceCulture);
            }
        }

        internal static string MSG_CA_NAME2
        {
            get
            {
                return ResourceManager.GetString("MSG_CA_NAME2", resourceCulture);
            }
        }

        internal static string MSG_CN1
        {
            get
            {
                return ResourceManager.GetString("MSG_CN1", resourceCulture);
            }
        }

        internal static string MSG_CN2
        {
            get
            {
                return ResourceManager.GetString("MSG_CN2", resourceCulture);
            }
        }

        internal static string MSG_CREATE_CA
        {
            get
            {
                return ResourceManager.GetString("MSG_CREATE_CA", resourceCulture);
            }
        }

        internal static string MSG_CREATE_CERT
        {
            get
            {
                return ResourceManager.GetString("MSG_CREATE_CERT", resourceCulture);
            }
        }

        internal static string MSG_CREATING
        {
            get
            {
                return ResourceManager.GetString("MSG_CREATING", resourceCulture);
            }
        }

        internal static string MSG_DEL_CERT
        {
            get
            {
                return ResourceManager.GetString("MSG_DEL_CERT", resourceCulture);
            }
        }

        internal static string MSG_DN
        {
            get
            {
                return ResourceManager.GetString("MSG_DN", resourceCulture);
            }
        }

        internal static string MSG_DN_FULL
        {
            get
            {
                return ResourceManager.GetString("MSG_DN_FULL", resourceCulture);
            }
        }

        internal static string MSG_FAILE
        {
            get
            {
                return ResourceManager.GetString("MSG_FAILE", resourceCulture);
            }
        }

        internal static string MSG_INVALID_VALUE
        {
            get
            {
                return ResourceManager.GetString("MSG_INVALID_VALUE", resourceCulture);
            }
        }

        internal static string MSG_L1
        {
            get
            {
                return ResourceManager.GetString("MSG_L1", resourceCulture);
            }
        }

        internal static string MSG_L2
        {
            get
            {
                return ResourceManager.GetString("MSG_L2", resourceCulture);
            }
        }

        internal static string MSG_LANGUEGE
        {
            get
            {
                return ResourceManager.GetString("MSG_LANGUEGE", resourceCulture);
            }
        }

        internal static string MSG_MAX_ADDRS
        {
            get
            {
                return ResourceManager.GetString("MSG_MAX_ADDRS", resourceCulture);
            }
        }

        internal static string MSG_MAX_CERTS
        {
            get
            {
                return ResourceManager.GetString("MSG_MAX_CERTS", resourceCulture);
            }
        }

        internal static string MSG_MAX_DOMAINS
        {
            get
            {
                return ResourceManager.GetString("MSG_MAX_DOMAINS", resourceCulture);
            }
        }

        internal static string MSG_NEWCA
        {
            get
            {
                return ResourceManager.GetString("MSG_NEWCA", resourceCulture);
            }
        }

        internal static string MSG_O1
        {
            get
            {
                return ResourceManager.GetString("MSG_O1", resourceCulture);
            }
        }

        internal static string MSG_O2
        {
            get
            {
                return ResourceManager.GetString("MSG_O2", resourceCulture);
            }
        }

        internal static string MSG_OU1
        {
            get
            {
                return ResourceManager.GetString("MSG_OU1", resourceCulture);
            }
        }

        internal static string MSG_OU2
        {
            get
            {
                return ResourceManager.GetString("MSG_OU2", resourceCulture);
            }
        }

        internal static string MSG_REMOVE_ITEM
        {
            get
            {
                return ResourceManager.GetString("MSG_REMOVE_ITEM", resourceCulture);
            }
        }

        internal static string MSG_REQUIRED_VALUE
        {
            get
            {
                return ResourceManager.GetString("MSG_REQUIRED_VALUE", resourceCulture);
            }
        }

        internal static string MSG_ST1
        {
            get
            {
                return ResourceManager.GetString("MSG_ST1", resourceCulture);
            }
        }

        internal static string MSG_ST2
        {
            get
            {
                return ResourceManager.GetString("MSG_ST2", resourceCulture);
            }
        }

        internal static string MSG_SUCCSESS
        {
            get
            {
                return ResourceManager.GetString("MSG_SUCCSESS", resourceCulture);
            }
        }

        internal static byte[] openssl_cnf
        {
            get
            {
                return ((byte[])(ResourceManager.GetObject("openssl_cnf", resourceCulture)));
            }
        }

        internal static byte[] openssl_exe
        {
            get
            {
                return ((byte[])(ResourceManager.GetObject("openssl_exe", resourceCulture)));
            }
        }

        internal static byte[] openssl_san_cnf
        {
            get
            {
                return ((byte[])(ResourceManager.GetObject("openssl_san_cnf", resourceCulture)));
            }
        }

        internal static byte[] serial
        {
            get
            {
                return ((byte[])(ResourceManager.GetObject("serial", resourceCulture)));
            }
        }

        internal static byte[] ssleay32_dll
        {
            get
            {
                return ((byte[])(ResourceManager.GetObject("ssleay32_dll", resourceCulture)));
            }
        }
    }
}
