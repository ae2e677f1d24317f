/*
 * Error categories for USB sending; UsbSendErr.Code defaults to IDS_USB_ERR_NONE.
 */
namespace belnofen.security.dl30.CryptTransfer
{
    public enum UsbErrEnum
    {
        IDS_USB_ERR_NONE,
        IDS_USB_ERR_APP,
        IDS_USB_ERR_RECV_ANS,
        IDS_USB_ERR_TIMEOUT,
        IDS_USB_ERR_IOEXCEPTION,
        IDS_USB_ERR_UNDEF
    }
}
