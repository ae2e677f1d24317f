/*
 * Wraps MessageBox.Show so every box uses the entry assembly's name as its caption, with overloads
 * for text, buttons and icon, each with and without an owner window.
 */
using System.Reflection;
using System.Windows.Forms;

namespace belnofen.security.dl30.CryptTransfer
{
    public static class MessageBoxEx
    {
        /// <summary>
        /// Looked up on every call rather than cached.
        /// </summary>
        public static string AppName
        {
            get
            {
                return Assembly.GetEntryAssembly().GetName().Name;
            }
        }

        public static DialogResult Show(string text)
        {
            return MessageBox.Show(text, AppName);
        }

        /// <summary>
        /// With an owner the box stays modal to that window, which is how DTransfer shows its
        /// errors.
        /// </summary>
        public static DialogResult Show(IWin32Window owner, string text)
        {
            return MessageBox.Show(owner, text, AppName);
        }

        public static DialogResult Show(string text, MessageBoxButtons buttons)
        {
            return MessageBox.Show(text, AppName, buttons);
        }

        public static DialogResult Show(IWin32Window owner, string text, MessageBoxButtons buttons)
        {
            return MessageBox.Show(owner, text, AppName, buttons);
        }

        public static DialogResult Show(string text, MessageBoxButtons buttons, MessageBoxIcon icon)
        {
            return MessageBox.Show(text, AppName, buttons, icon);
        }

        public static DialogResult Show(IWin32Window owner, string text, MessageBoxButtons buttons, MessageBoxIcon icon)
        {
            return MessageBox.Show(owner, text, AppName, buttons, icon);
        }

 
    }
}
