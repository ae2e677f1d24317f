/*
 * Fixed values; SupportVer is the lowest device protocol version that the logon accepts.
 */
namespace belnofen.security.dl30.CryptTransfer
{
	public static class Common
	{
		public static int DevIdDl30G { get { return 62; } }
		public static int SupportVer { get { return 2; } }
	}
}
