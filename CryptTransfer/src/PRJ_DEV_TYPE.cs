/*
 * Device type selector; DL30TransXfer.connect maps it to native ids.
 */
namespace belnofen.security.dl30.CryptTransfer
{
    public enum PRJ_DEV_TYPE : short
    {
        PRJ_DEV_TYPE_N = 0,
        PRJ_DEV_TYPE_G = 1
    }
}
