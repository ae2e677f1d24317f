/*
 * Error codes written back by the native transfer calls; values are implicit, from 0 for
 * IDS_ERR_TYPE_NONE upward by one in declaration order.
 */
namespace belnofen.security.dl30.CryptTransfer
{
    public enum DL30XferErrEnum
    {
        IDS_ERR_TYPE_NONE,
        IDS_TCP_ERR_HEAD_NG,
        IDS_TCP_ERR_HEAD,
        IDS_TCP_ERR_HEAD_RCV,
        IDS_DECRYPTION_ERR,
        IDS_TCP_ERR_ALLOC,
        IDS_TCP_ERR_RCV,
        IDS_TCP_ERR_SEND,
        IDS_TCP_ERR_RCV_SIZE,
        IDS_ENCRYPTION_ERR,
        IDS_PASSWORD_ERR,
        IDS_STATUS_GET_ERR,
        IDS_TCP_CONNECT_ERR,
        IDS_NO_SUPPORT,
        IDS_UNSUPPORT_VER,
        IDS_ERR_UNDEF
    }
}
