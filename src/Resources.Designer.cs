namespace mpoView.Properties {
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
    internal class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources() {
        }
        
        /// <summary>
        ///   このクラスで使用されるキャッシュされた ResourceManager インスタンスを返します。
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("mpoView.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   厳密に型指定されたこのリソース クラスを使用して、すべての資産検索ルックアップの現在のスレッドの CurrentUICulture プロパティをオーバーライドします。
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

        internal static System.Drawing.Bitmap Expand {
            get {
                object obj = ResourceManager.GetObject("Expand", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap folder {
            get {
                object obj = ResourceManager.GetObject("folder", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap help {
            get {
                object obj = ResourceManager.GetObject("help", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap LeftEye {
            get {
                object obj = ResourceManager.GetObject("LeftEye", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap Play {
            get {
                object obj = ResourceManager.GetObject("Play", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap Playback {
            get {
                object obj = ResourceManager.GetObject("Playback", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap RightEye {
            get {
                object obj = ResourceManager.GetObject("RightEye", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap Save {
            get {
                object obj = ResourceManager.GetObject("Save", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap Save2 {
            get {
                object obj = ResourceManager.GetObject("Save2", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap stereo_cam {
            get {
                object obj = ResourceManager.GetObject("stereo_cam", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap ZoomDisable {
            get {
                object obj = ResourceManager.GetObject("ZoomDisable", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap ZoomIn {
            get {
                object obj = ResourceManager.GetObject("ZoomIn", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap ZoomOut {
            get {
                object obj = ResourceManager.GetObject("ZoomOut", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   mpoView に類似したローカライズされた文字列を検索します。
        /// </summary>
        internal static string アプリケーション名 {
            get {
                return ResourceManager.GetString("アプリケーション名", resourceCulture);
            }
        }
        
        /// <summary>
        ///   エラー に類似したローカライズされた文字列を検索します。
        /// </summary>
        internal static string エラーキャプション {
            get {
                return ResourceManager.GetString("エラーキャプション", resourceCulture);
            }
        }
        
        /// <summary>
        ///   もう関連付けを質問しない に類似したローカライズされた文字列を検索します。
        /// </summary>
        internal static string もう関連付けを質問しない {
            get {
                return ResourceManager.GetString("もう関連付けを質問しない", resourceCulture);
            }
        }
        
        /// <summary>
        ///   対応画像ファイル「{0}」は、ファイルの拡張子にmpoView が関連付けされていません。
        ///
        ///拡張子関連付けを行いますか? に類似したローカライズされた文字列を検索します。
        /// </summary>
        internal static string 拡張子関連付けがない {
            get {
                return ResourceManager.GetString("拡張子関連付けがない", resourceCulture);
            }
        }
        
        /// <summary>
        ///   対応画像ファイル「{0}」は、ファイルの拡張子にmpoView 以外「{1}」が関連付けされています。
        ///
        ///拡張子関連付けを行いますか? に類似したローカライズされた文字列を検索します。
        /// </summary>
        internal static string 拡張子関連付けが他のプログラム {
            get {
                return ResourceManager.GetString("拡張子関連付けが他のプログラム", resourceCulture);
            }
        }
        
        /// <summary>
        ///   対応画像ファイルは、mpoとjpegファイルのみです に類似したローカライズされた文字列を検索します。
        /// </summary>
        internal static string 画像ファイル拡張子エラー {
            get {
                return ResourceManager.GetString("画像ファイル拡張子エラー", resourceCulture);
            }
        }
        
        /// <summary>
        ///   jpeg画像は不可逆圧縮画像です。それでも保存しますか? に類似したローカライズされた文字列を検索します。
        /// </summary>
        internal static string 画像不可逆圧縮警告 {
            get {
                return ResourceManager.GetString("画像不可逆圧縮警告", resourceCulture);
            }
        }
        
        /// <summary>
        ///   左右の画像サイズが異なります に類似したローカライズされた文字列を検索します。
        /// </summary>
        internal static string 画像左右 {
            get {
                return ResourceManager.GetString("画像左右", resourceCulture);
            }
        }
        
        /// <summary>
        ///   読み込んだ画像ファイルは、非準拠形式のMPOを検出しました。
        ///
        ///処理中断 に類似したローカライズされた文字列を検索します。
        /// </summary>
        internal static string 画像非MPOエラー {
            get {
                return ResourceManager.GetString("画像非MPOエラー", resourceCulture);
            }
        }
        
        /// <summary>
        ///   警告 に類似したローカライズされた文字列を検索します。
        /// </summary>
        internal static string 警告キャプション {
            get {
                return ResourceManager.GetString("警告キャプション", resourceCulture);
            }
        }
        
        /// <summary>
        ///   起動のバイトオーダ紐付けに失敗しました。プログラムを終了します。 に類似したローカライズされた文字列を検索します。
        /// </summary>
        internal static string 起動バイトオーダーエラー {
            get {
                return ResourceManager.GetString("起動バイトオーダーエラー", resourceCulture);
            }
        }
    }
}
namespace mpoView.Properties {
    
    
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "10.0.0.0")]
    internal sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase {
        
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));
        
        public static Settings Default {
            get {
                return defaultInstance;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int splitMode {
            get {
                return ((int)(this["splitMode"]));
            }
            set {
                this["splitMode"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int DirectionMode {
            get {
                return ((int)(this["DirectionMode"]));
            }
            set {
                this["DirectionMode"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("320")]
        public int MinimumWidth {
            get {
                return ((int)(this["MinimumWidth"]));
            }
            set {
                this["MinimumWidth"] = value;
            }
        }
    }
}
