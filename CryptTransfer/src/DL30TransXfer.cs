/*
 * Wraps the native functions of DL30_LCA_xfer.dll for a LAN transfer to a DL3.0 device. Each
 * public wrapper passes 1 as is_message and turns the native return value into a bool, where only
 * 1 counts as success. The native side writes its error code into the caller's err_id by
 * reference, so a false result should be read together with err_id. connect first maps the managed
 * PRJ_DEV_TYPE to one of the two native device ids. Instances hold no state of their own, so every
 * call goes straight to the library.
 */
using System;
using System.Runtime.InteropServices;

namespace belnofen.security.dl30.CryptTransfer
{
    class DL30TransXfer : IDisposable
    {

        /// <summary>
        /// Native device ids passed as dl30_type to Connect; connect picks one from PRJ_DEV_TYPE
        /// and never passes any other value.
        /// </summary>
        public const int PRJ_DEV_ID_N = 60;
        public const int PRJ_DEV_ID_G = 62;

        //クライアントを開く
        [DllImport("DL30_LCA_xfer.dll", CallingConvention = CallingConvention.Cdecl)]
        static extern int ClientOpen(
            string host, //DL3.0 IPアドレス
            int port,    //DL3.0 ポート番号
            int is_message, //0：メッセージ表示する / 1：メッセージを表示しない
            ref DL30XferErrEnum err_id //エラー情報
        );

        [DllImport("DL30_LCA_xfer.dll", CallingConvention = CallingConvention.Cdecl)]
        static extern int Connect(
            byte[] lin, //LIN
            byte[] pwd, //password
            ref ushort dev_id, //受取先が持っている機器のポート情報（1～9）
            ushort[] ver, //0：バージョン登録してない、0以外：バージョン
            ref byte status, //現在値不使用
            int is_message,
            ref DL30XferErrEnum err_id,

            int dl30_type //受取先のDL3.0の機器タイプ
            //PRJ_DEV_ID_N ノーマルDL3.0の場合
            //PRJ_DEV_ID_G Go DL3.0の場合
        );

        [DllImport("DL30_LCA_xfer.dll", CallingConvention = CallingConvention.Cdecl)]
        static extern int Login(
            byte[] lin, //LIN
            byte[] pwd, //パスワード
            int is_message,
            ref DL30XferErrEnum err_id);

        /// <summary>
        /// Put returns two error outputs by reference, err_id and error_code, and also takes a
        /// caller-supplied error_message buffer.
        /// </summary>
        [DllImport("DL30_LCA_xfer.dll", CallingConvention = CallingConvention.Cdecl)]
        static extern int Put(
              ref DL30XferErrEnum err_id
            , ref int error_code
            , byte[] filename, //ファイル名
            byte[] buf, //送信ファイルのバイナリ読み込み済みのデータ
            uint size, //送信ファイルのサイズ
            byte[] error_message,
            int is_message);

        [DllImport("DL30_LCA_xfer.dll", CallingConvention = CallingConvention.Cdecl)]
        static extern int Get(
              byte[] filename //ファイル名
            , byte[] buf,
            ulong buf_size,
            ref ulong size
            , int is_message
            , ref DL30XferErrEnum err_id);

        [DllImport("DL30_LCA_xfer.dll", CallingConvention = CallingConvention.Cdecl)]
        static extern int Close();

        public DL30TransXfer()
        {
        }

        public bool client_open(string host, int port, ref DL30XferErrEnum err_id)
        {
            // A native return of 0, a negative value or any value other than 1 all report false
            // here.
            int ret = ClientOpen(host, port, 1, ref err_id);
            if (ret == 1)
            {
                return true;
            }
            return false;
        }


        /// <summary>
        /// dev_id and status are passed by reference and ver as an array, so the native Connect can
        /// write into the caller's storage.
        /// </summary>
        public bool connect(byte[] lin, byte[] pwd, ref ushort dev_id, ushort[] ver, ref byte status, ref DL30XferErrEnum err_id, PRJ_DEV_TYPE type)
        {
            int dl30_type;   //受取先のDL3.0の機器タイプ

            if (type == PRJ_DEV_TYPE.PRJ_DEV_TYPE_N)    //ノーマルDL3.0の場合
            {
                dl30_type = PRJ_DEV_ID_N;
            }
            else if (type == PRJ_DEV_TYPE.PRJ_DEV_TYPE_G)   //Go DL3.0の場合
            {
                dl30_type = PRJ_DEV_ID_G;
            }
            else
            {
                // An enum value outside the two known types fails before any native call, so
                // err_id keeps whatever value the caller put in it.
                return false;
            }

            int ret = Connect(lin, pwd, ref dev_id, ver, ref status, 1, ref err_id, dl30_type);
            if (ret == 1)
            {
                return true;
            }
            return false;
        }

        public bool login(byte[] lin, byte[] pwd, ref DL30XferErrEnum err_id)
        {
            int ret = Login(lin, pwd, 1, ref err_id);
            if (ret == 1)
            {
                return true;
            }
            return false;
        }

        public bool put(byte[] filename, byte[] buf, uint size, ref int error_code, byte[] error_message, ref DL30XferErrEnum err_id)
        {
            //送信方法：Login → Put → Close
            int ret = Put(ref err_id, ref error_code, filename, buf, size, error_message, 1);
            if (ret == 1)
            {
                return true;
            }
            return false;
        }

        public bool close()
        {
            // The native Close result is discarded, so close reports true whatever the library
            // returned.
            Close();
            return true;
        }

        public void Dispose()
        {
        }
    }
}
