using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace mpoView
{
    /// <summary>
    /// 画像ロードの結果を格納するクラスです。
    /// </summary>
    public class ImageLoadedEventArgs : EventArgs
    {
        /// <summary>メッセージ</summary>
        public string message;

        /// <summary>読み込んだ画像。成功の場合は非null値、失敗の場合はnull値。</summary>
        public Image img;

        /// <summary>読み込んだ画像の幅</summary>
        public int width;

        /// <summary>読み込んだ画像の高さ</summary>
        public int height;
    }
}
