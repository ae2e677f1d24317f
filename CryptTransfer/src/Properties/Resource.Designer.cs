namespace belnofen.security.dl30.CryptTransfer.Properties {
    /// <summary>
    ///   ローカライズされた文字列などを検索するための、厳密に型指定されたリソース クラスです。
    /// </summary>
    // このクラスは StronglyTypedResourceBuilder クラスが ResGen
    // または Visual Studio のようなツールを使用して自動生成されました。
    // メンバーを追加または削除するには、.ResX ファイルを編集して、/str オプションと共に
    // ResGen を実行し直すか、または VS プロジェクトをビルドし直します。
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resource {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resource() {
        }
        
        /// <summary>
        ///   このクラスで使用されるキャッシュされた ResourceManager インスタンスを返します。
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("belnofen.security.dl30.CryptTransfer.Properties.Resource", typeof(Resource).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   厳密に型指定されたこのリソース クラスを使用して、すべての資格情報に対し、
        ///   現在のスレッドの CurrentUICulture プロパティをオーバーライドします。
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        /// <summary>
        ///   不正な文字が含まれています。
        ///** に類似しているローカライズされた文字列を検索します。
        /// </summary>
        internal static string ERR_INVALID_ACCCHAR {
            get {
                return ResourceManager.GetString("ERR_INVALID_ACCCHAR", resourceCulture);
            }
        }
        
        /// <summary>
        ///   IPアドレスに誤りがあります。
        ///** に類似しているローカライズされた文字列を検索します。
        /// </summary>
        internal static string ERR_INVALID_IPADDR {
            get {
                return ResourceManager.GetString("ERR_INVALID_IPADDR", resourceCulture);
            }
        }
        
        /// <summary>
        ///   通信ポートの確認に失敗しました。
        ///** に類似しているローカライズされた文字列を検索します。
        /// </summary>
        internal static string ERR_USB_PORT {
            get {
                return ResourceManager.GetString("ERR_USB_PORT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   [USB]コマンドエラー
        ///** に類似しているローカライズされた文字列を検索します。
        /// </summary>
        internal static string USB_ERR_CODE {
            get {
                return ResourceManager.GetString("USB_ERR_CODE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   [USB]機器状態確認エラー
        ///** に類似しているローカライズされた文字列を検索します。
        /// </summary>
        internal static string USB_ERR_GET_STATUS {
            get {
                return ResourceManager.GetString("USB_ERR_GET_STATUS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   [USB]サポートしない機器です。
        ///** に類似しているローカライズされた文字列を検索します。
        /// </summary>
        internal static string USB_ERR_NO_SUPPORT {
            get {
                return ResourceManager.GetString("USB_ERR_NO_SUPPORT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   [USB]応答が正しくない。
        ///** に類似しているローカライズされた文字列を検索します。
        /// </summary>
        internal static string USB_ERR_RECV_ANS {
            get {
                return ResourceManager.GetString("USB_ERR_RECV_ANS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   [USB]IOエラー
        ///** に類似しているローカライズされた文字列を検索します。
        /// </summary>
        internal static string USB_ERR_TIMEOUT {
            get {
                return ResourceManager.GetString("USB_ERR_TIMEOUT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   [USB]未分類のエラーです
        ///** に類似しているローカライズされた文字列を検索します。
        /// </summary>
        internal static string USB_ERR_UNDEF {
            get {
                return ResourceManager.GetString("USB_ERR_UNDEF", resourceCulture);
            }
        }
        
        /// <summary>
        ///   [USB]サポートしないバージョンです。
        ///** に類似しているローカライズされた文字列を検索します。
        /// </summary>
        internal static string USB_ERR_UNSUPPORT_VER {
            get {
                return ResourceManager.GetString("USB_ERR_UNSUPPORT_VER", resourceCulture);
            }
        }
        
        /// <summary>
        ///   [LAN]復号エラーが発生しました
        ///** に類似しているローカライズされた文字列を検索します。
        /// </summary>
        internal static string XFER_DECRYPTION_ERR {
            get {
                return ResourceManager.GetString("XFER_DECRYPTION_ERR", resourceCulture);
            }
        }
        
        /// <summary>
        ///   [LAN]暗号化エラーが発生しました
        ///** に類似しているローカライズされた文字列を検索します。
        /// </summary>
        internal static string XFER_ENCRYPTION_ERR {
            get {
                return ResourceManager.GetString("XFER_ENCRYPTION_ERR", resourceCulture);
            }
        }
        
        /// <summary>
        ///   [LAN]コマンドエラー
        ///** に類似しているローカライズされた文字列を検索します。
        /// </summary>
        internal static string XFER_ERR_CODE {
            get {
                return ResourceManager.GetString("XFER_ERR_CODE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   [LAN]未分類のエラーです
        ///** に類似しているローカライズされた文字列を検索します。
        /// </summary>
        internal static string XFER_ERR_UNDEF {
            get {
                return ResourceManager.GetString("XFER_ERR_UNDEF", resourceCulture);
            }
        }
        
        /// <summary>
        ///   [LAN]サポートしない機器です。
        ///** に類似しているローカライズされた文字列を検索します。
        /// </summary>
        internal static string XFER_NO_SUPPORT {
            get {
                return ResourceManager.GetString("XFER_NO_SUPPORT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   [LAN]パスワードが一致しません
        ///** に類似しているローカライズされた文字列を検索します。
        /// </summary>
        internal static string XFER_PASSWORD_ERR {
            get {
                return ResourceManager.GetString("XFER_PASSWORD_ERR", resourceCulture);
            }
        }
        
        /// <summary>
        ///   [LAN]機器状態の取得エラー
        ///** に類似しているローカライズされた文字列を検索します。
        /// </summary>
        internal static string XFER_STATUS_GET_ERR {
            get {
                return ResourceManager.GetString("XFER_STATUS_GET_ERR", resourceCulture);
            }
        }
        
        /// <summary>
        ///   [LAN]機器と接続できませんでした
        ///** に類似しているローカライズされた文字列を検索します。
        /// </summary>
        internal static string XFER_TCP_CONNECT_ERR {
            get {
                return ResourceManager.GetString("XFER_TCP_CONNECT_ERR", resourceCulture);
            }
        }
        
        /// <summary>
        ///   [LAN]ヘッダサイズのメモリ確保エラーです
        ///** に類似しているローカライズされた文字列を検索します。
        /// </summary>
        internal static string XFER_TCP_ERR_ALLOC {
            get {
                return ResourceManager.GetString("XFER_TCP_ERR_ALLOC", resourceCulture);
            }
        }
        
        /// <summary>
        ///   [LAN]ヘッダエラー
        ///** に類似しているローカライズされた文字列を検索します。
        /// </summary>
        internal static string XFER_TCP_ERR_HEAD {
            get {
                return ResourceManager.GetString("XFER_TCP_ERR_HEAD", resourceCulture);
            }
        }
        
        /// <summary>
        ///   [LAN]ヘッダが正しくありません
        ///** に類似しているローカライズされた文字列を検索します。
        /// </summary>
        internal static string XFER_TCP_ERR_HEAD_NG {
            get {
                return ResourceManager.GetString("XFER_TCP_ERR_HEAD_NG", resourceCulture);
            }
        }
        
        /// <summary>
        ///   [LAN]ヘッダ受信エラーが発生しました
        ///** に類似しているローカライズされた文字列を検索します。
        /// </summary>
        internal static string XFER_TCP_ERR_HEAD_RCV {
            get {
                return ResourceManager.GetString("XFER_TCP_ERR_HEAD_RCV", resourceCulture);
            }
        }
        
        /// <summary>
        ///   [LAN]文字コード取得エラーです
        ///** に類似しているローカライズされた文字列を検索します。
        /// </summary>
        internal static string XFER_TCP_ERR_RCV {
            get {
                return ResourceManager.GetString("XFER_TCP_ERR_RCV", resourceCulture);
            }
        }
        
        /// <summary>
        ///   [LAN]受信データが小さい
        ///** に類似しているローカライズされた文字列を検索します。
        /// </summary>
        internal static string XFER_TCP_ERR_RCV_SIZE {
            get {
                return ResourceManager.GetString("XFER_TCP_ERR_RCV_SIZE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   [LAN]データ送信時のエラー
        ///** に類似しているローカライズされた文字列を検索します。
        /// </summary>
        internal static string XFER_TCP_ERR_SEND {
            get {
                return ResourceManager.GetString("XFER_TCP_ERR_SEND", resourceCulture);
            }
        }
        
        /// <summary>
        ///   [LAN]サポートしないバージョンです。
        ///** に類似しているローカライズされた文字列を検索します。
        /// </summary>
        internal static string XFER_TCP_UNSUPPORT_VER {
            get {
                return ResourceManager.GetString("XFER_TCP_UNSUPPORT_VER", resourceCulture);
            }
        }
    }
}
