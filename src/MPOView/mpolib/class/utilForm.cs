/*
 * Static helpers for the viewer's forms. They fit and center image rectangles and draw letterboxed
 * bitmaps. They select rows and share out column widths in a DataGridView. They map image formats
 * to names and file extensions, compare byte arrays, and hash pixel data. They also write or
 * remove a file-extension association under HKEY_CLASSES_ROOT. The nested sorter classes order
 * payloads by an integer index, and order strings by character class and then case-insensitively.
 * The helpers keep no shared state, and each call stands on its own.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Reflection;
using System.Security.Cryptography;
using System.Runtime.InteropServices;
using Microsoft.Win32;
using System.IO;
using System.Collections.Generic;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;
using System.Linq;

namespace mpoView {
    /// <summary>
    /// Windowsフォーム関連のユーティリティークラスです。
    /// </summary>
	class utilForm
    {
        public static Size calcAspectedPicture(Size src, Size aspect) {
            // Returns the largest size with the given aspect that fits inside src. For example,
            // src 1920x1200 with aspect 16:9 (ratio about 1.778) gives tx = min(1920, 2133) = 1920
            // and ty = 1080.
            double ratio = (double)aspect.Width / aspect.Height;
            double tx;
            double ty;
            if (ratio >= 1) {
                tx = Math.Min(src.Width, src.Height * ratio);
                ty = Math.Round(tx / ratio);
            }
            else {
                ty = Math.Min(src.Height, src.Width / ratio);
                tx = Math.Round(ty * ratio);
            }
            return new Size((int)tx, (int)ty);
        }
        public static Rectangle calcResizePicture(int srcW, int srcH, int dstW, int dstH) {
            int w, h;
            Rectangle r = new Rectangle(0, 0, srcW, srcH);
            Rectangle dst = new Rectangle(0, 0, dstW, dstH);
            // Both rectangles sit at the origin, so containment means the source is no larger, or
            // no smaller, than the target in both dimensions. In that case the width is fitted
            // first, and the height is used if the fitted height would overflow.
            bool isNotOver = dst.Contains(r) || r.Contains(dst);
            if (isNotOver) {
                h = srcH * dstW / srcW;
                if (h <= dstH) {
                    w = dstW;
                }
                else {
                    w = srcW * dstH / srcH;
                    h = dstH;
                }
            }
            else if (srcW < dstW) {
                w = srcW * dstH / srcH;
                h = dstH;
            }
            else {
                h = srcH * dstW / srcW;
                w = dstW;
            }
            // Centers the fitted size with integer halving. For example, src 400x300 into 800x400
            // gives 533x400 at (133, 0).
            return new Rectangle((dstW - w) >> 1, (dstH - h) >> 1, w, h);
        }
        /// <summary>
        /// 画像をリサイズして指定サイズの画像を生成・返します。
        /// </summary>
        /// <param name="imgSrc">リサイズする画像</param>
        /// <param name="ratioW">幅の倍率</param>
        /// <param name="ratioH">高さの倍率</param>
        /// <param name="dstW">戻り値の画像の幅</param>
        /// <param name="dstH">戻り値の画像の高さ</param>
        /// <param name="color">画像がピッタリ埋まらないときに背景に広がる塗りつぶしの色</param>
        public static Bitmap stretchImage(Image imgSrc, float ratioW, float ratioH,
            int dstW, int dstH, Color color) {
            if (imgSrc == null) return null;
            // With unit ratios and a matching size, a plain copy is returned; the caller owns the
            // returned bitmap in every case.
            if (ratioW == 1 && ratioH == 1 && imgSrc.Width == dstW && imgSrc.Height == dstH) {
                return new Bitmap(imgSrc);
            }
            Rectangle inner = utilForm.calcResizePicture(
                (int)(imgSrc.Width * ratioW), (int)(imgSrc.Height * ratioH), dstW, dstH);
            // The bitmap's initial scaled contents are covered at once by the background fill, and
            // the source is then drawn bilinearly into the fitted inner rectangle.
            Bitmap img = new Bitmap(imgSrc, dstW, dstH);
            Graphics g = Graphics.FromImage(img);
            using (SolidBrush brush = new SolidBrush(color)) g.FillRectangle(brush, 0, 0, dstW, dstH);
            g.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.Bilinear;
            g.DrawImage(imgSrc, inner);
            g.Dispose();

            return img;
        }
        /// <summary>
        /// 画像をリサイズして指定サイズの画像を生成・返します。
        /// </summary>
        /// <param name="imgSrc">リサイズする画像</param>
        /// <param name="dstW">戻り値の画像の幅</param>
        /// <param name="dstH">戻り値の画像の高さ</param>
        /// <param name="color">画像がピッタリ埋まらないときに背景に広がる塗りつぶしの色</param>
        public static Bitmap stretchImage(Image imgSrc, int dstW, int dstH, Color color) {
            return stretchImage(imgSrc, 1f, 1f, dstW, dstH, color);
        }

        /// <summary>
        /// DataGridViewの行選択関数です。
        /// </summary>
        /// <param name="dataGrid">GridDataView</param>
        /// <param name="row">選択する行、nullで選択解除</param>
        public static void selectDataGridViewRow(DataGridView dataGrid, DataGridViewRow row) {
            if (row == null) {
                foreach (DataGridViewRow r in dataGrid.Rows) {
                    r.Selected = false;
                }
            }
            else {
                // The requested row is selected before the others are cleared, so the grid is
                // never left with nothing selected in between.
                row.Selected = true;
                foreach (DataGridViewRow r in dataGrid.Rows) {
                    if (!row.Equals(r)) r.Selected = false;
                }
            }
        }
        /// <summary>
        /// DataGridViewの行選択関数です。
        /// </summary>
        /// <param name="dataGrid">GridDataView</param>
        /// <param name="rows">選択する行、nullで選択解除</param>
        public static void selectDataGridViewRow(DataGridView dataGrid, DataGridViewRow[] rows) {
            if (rows == null) {
                foreach (DataGridViewRow r in dataGrid.Rows) {
                    r.Selected = false;
                }
            }
            else {
                foreach (DataGridViewRow r in rows) {
                    r.Selected = true;
                }
                foreach (DataGridViewRow r in dataGrid.Rows) {
                    // LINQ Contains compares with Equals, so only rows present in the array stay
                    // selected.
                    if (!rows.Contains(r)) r.Selected = false;
                }
            }

        }
        /// <summary>
        /// DataGridViewのカラムサイズをコントロール端に合わせて調整します。
        /// </summary>
        public static void resizeDataGridView(DataGridView dataGrid, bool isExpandOnly = false, bool isTailOnly = false) {
            // cx reserves four border widths, the row header and, when visible, the vertical
            // scroll bar; the scroll bar is read through the grid's non-public VerticalScrollBar
            // property by reflection.
            Size size = SystemInformation.BorderSize;
            int cx = size.Width * 4;
            if (dataGrid.RowHeadersVisible) cx += dataGrid.RowHeadersWidth;
            PropertyInfo info = dataGrid.GetType().GetProperty("VerticalScrollBar",
                BindingFlags.NonPublic | BindingFlags.Instance);
            VScrollBar sb = info.GetValue(dataGrid, null) as VScrollBar;
            if (sb.Visible) cx += sb.Width;
            int totalAreaX = dataGrid.ClientSize.Width - cx;
            int basicAreaX = 0;
            DataGridViewColumn lastColumn = null;
            foreach (DataGridViewColumn c in dataGrid.Columns) {
                if (!c.Visible) continue;
                lastColumn = c;
                basicAreaX += c.Width;
            }
            // With isExpandOnly, columns that already fill or overflow the area are left as they
            // are.
            if (isExpandOnly) if (basicAreaX >= totalAreaX) return;
            int newAreaX = 0;
            float rt;
            foreach (DataGridViewColumn c in dataGrid.Columns) {
                if (!c.Visible) continue;
                lastColumn = c;
                rt = (float)c.Width / basicAreaX;
                // Each visible column is scaled by its share of the old total, unless isTailOnly
                // is set, and never goes below its MinimumWidth. For example, widths 100 and 300
                // in an area of 800 become 200 and 600.
                if (!isTailOnly) c.Width = Math.Max(c.MinimumWidth, (int)Math.Round(rt * totalAreaX));
                newAreaX += c.Width;
            }
            if (lastColumn != null) {
                // The last visible column absorbs the rounding and minimum-width differences so
                // the columns add up to the area exactly; with isTailOnly it takes all the slack.
                lastColumn.Width = Math.Max(lastColumn.MinimumWidth, lastColumn.Width + totalAreaX - newAreaX);
            }
        }
        /// <summary>
        /// 画像フォーマットの人間へやさしい呼び名を返します。
        /// </summary>
        /// <param name="fmt">ImageFormat変数</param>
        /// <returns>フォーマット名</returns>
        public static string getImageFormatString(ImageFormat fmt) {
            // Formats are compared with Equals, so a format object built from the same GUID still
            // matches.
            if (fmt.Equals(ImageFormat.Jpeg)) {
                return "JPEG";
            }
            else if (fmt.Equals(ImageFormat.Png)) {
                return "PNG";
            }
            else if (fmt.Equals(ImageFormat.Gif)) {
                return "GIF";
            }
            else if (fmt.Equals(ImageFormat.Bmp)) {
                return "BMP";
            }
            else if (fmt.Equals(ImageFormat.Emf)) {
                return "EMF";
            }
            else if (fmt.Equals(ImageFormat.Exif)) {
                return "Exif";
            }
            else if (fmt.Equals(ImageFormat.Icon)) {
                return "ICO";
            }
            else if (fmt.Equals(ImageFormat.Tiff)) {
                return "TIFF";
            }
            else if (fmt.Equals(ImageFormat.Wmf)) {
                return "WMF";
            } if (fmt.Equals(ImageFormat.MemoryBmp)) {
                // MemoryBmp and any unlisted format give the empty string.
                return "";
            }
            return "";
        }

        /// <summary>
        /// メモリ上のイメージファイルを画像に読み込みます。
        /// </summary>
        /// <param name="data">読み込む画像のバイトブロック</param>
        /// <returns>読み込んだ画像。失敗の場合はnull</returns>
        public static System.Drawing.Bitmap loadBitmapFromMemory(byte[] data) {
            // Returns null for null data and for any bytes the Bitmap constructor rejects.
            if (data == null) return null;
            MemoryStream st = null;
            try {
                st = new MemoryStream(data);
                return new Bitmap(st);
            }
            catch (Exception) {
                // 画像はストリームを使い続けるので閉じるのは失敗時だけ
                if (st != null) st.Close();
            }
            return null;
        }

        /// <summary>
        /// バイトデータを数値と解釈して比較します。
        /// </summary>
        [DllImport("msvcrt.dll", CallingConvention = CallingConvention.Cdecl)]
        private static extern unsafe int memcmp(byte* b1, byte* b2, UIntPtr count);

        public static unsafe int compareArrays(byte[] p1, byte[] p2) {
            // Length is compared first, so a longer array is greater whatever its contents; for
            // example, [9] against [1, 1] gives -1.
            if (p1.Length != p2.Length) return p1.Length - p2.Length;
            // Arrays compare by reference here, so passing the same instance twice returns 0
            // without scanning.
            if (p1.Equals(p2)) return 0;
            fixed (byte* p = p1) {
                fixed (byte* q = p2) {
                    // The arrays are pinned so memcmp can read them; it returns the sign of the
                    // first differing byte taken as unsigned, so [1, 2] against [1, 3] is
                    // negative.
                    return memcmp(p, q, (UIntPtr)(uint)p1.Length);
                }
            }
        }

        /// <summary>
        /// 画像から64ビットのハッシュ値を返します。
        /// </summary>
        public static long getImageHash(Image image) {
            SHA1 sha = SHA1.Create();
            // Non-Bitmap images are converted to a temporary bitmap, which is disposed at the end.
            Bitmap bmp = image is Bitmap ? (Bitmap)image : new Bitmap(image);
            BitmapData data = bmp.LockBits(new Rectangle(0, 0, bmp.Width, bmp.Height), ImageLockMode.ReadOnly, bmp.PixelFormat);
            IntPtr row = data.Scan0;
            byte[] current = new byte[data.Stride];
            byte[] next = new byte[data.Stride];
            int height;
            // ロックするとメモリが連続とは限らなくなるから1ラインずつSHA1計算
            for (height = 0; height < bmp.Height - 1; height++) {
                Marshal.Copy(row, current, 0, data.Stride);
                row += data.Stride;
                sha.TransformBlock(current, 0, current.Length, next, 0);
            }
            Marshal.Copy(row, current, 0, data.Stride);
            sha.TransformFinalBlock(current, 0, current.Length);
            bmp.UnlockBits(data);

            byte[] av = sha.Hash;
            long lav;
            byte[] tmp = new byte[8];
            // The 64-bit result takes the even-indexed bytes 0 to 14 of the 20-byte SHA-1 digest,
            // and BitConverter assembles them in host byte order.
            tmp[0] = av[0];
            tmp[1] = av[2];
            tmp[2] = av[4];
            tmp[3] = av[6];
            tmp[4] = av[8];
            tmp[5] = av[10];
            tmp[6] = av[12];
            tmp[7] = av[14];
            lav = BitConverter.ToInt64(tmp, 0);
            sha.Dispose();
            if (!(image is Bitmap)) bmp.Dispose();
            return lav;
        }

        /// <summary>
        /// 拡張子から画像フォーマットを取得します。
        /// </summary>
        public static ImageFormat getImageFormatFromExtension(string path)
        {
            string ext = Path.GetExtension(path);
            // GetExtension includes the dot, so a result shorter than 4 characters (no extension,
            // or one or two letters) gives null.
            if (ext.Length < 4) return null;
            ext = ext.Substring(1).ToLower();

            // The match ignores case, so "photo.JPEG" gives ".JPEG", then "jpeg", then Jpeg.
            if (ext.Equals("jpg") || ext.Equals("jpeg")) return ImageFormat.Jpeg;
            if (ext.Equals("bmp")) return ImageFormat.Bmp;
            if (ext.Equals("gif")) return ImageFormat.Gif;
            if (ext.Equals("tif") || ext.Equals("tiff")) return ImageFormat.Tiff;
            if (ext.Equals("png")) return ImageFormat.Png;

            return null;
        }

        /// <summary>
        /// フレームの外寸を取得します。
        /// </summary>
        /// <param name="frame">フレームフォーム</param>
        /// <param name="ctrl">コントロール</param>
        /// <returns>フレームの外寸</returns>
        public static Size getWindowOuterSize(Form frame, Control ctrl)
        {
            Size f = frame.Size;
            Size c = ctrl.Size;
            // The difference is the space the frame uses outside the control, such as borders and
            // title bar, which can be added to a wanted control size to get a window size.
            return new Size(f.Width - c.Width, f.Height - c.Height);
        }

        /// <summary>
        /// 外枠に対して内枠を中央に配置する矩形を返します。
        /// </summary>
        /// <param name="inner">内枠矩形</param>
        /// <param name="outer">外枠矩形</param>
        /// <returns>外枠の中央に配置する内枠矩形</returns>
        public static Rectangle centerRect(Size inner, Rectangle outer)
        {
            // The slack is halved with a shift, which rounds toward negative infinity and gives a
            // negative offset when the inner size is larger. For example, outer (10, 10, 100, 50)
            // with inner 40x20 gives X = 40, Y = 25.
            return new Rectangle()
            {
                X = outer.X + ((outer.Width - inner.Width) >> 1),
                Y = outer.Y + ((outer.Height - inner.Height) >> 1),
                Width = inner.Width,
                Height = inner.Height,
            };
        }

        /// <summary>
        /// 拡張子と実行アプリケーションを関連付けます。
        /// </summary>
        /// <param name="extension">登録する拡張子</param>
        /// <param name="productName">プロダクト名</param>
        /// <param name="version">バージョン</param>
        /// <param name="description">ファイルの説明</param>
        /// <param name="path">実行ファイルのパス</param>
        public static void associateFileExtension(string extension, string productName, string version, string description, string path)
        {
            //指定した拡張子の頭にピリオドをつける
            extension = extension.ToLower();
            // Lower-cases the extension and adds the dot if it is missing, so "MPO" and ".mpo"
            // name the same key.
            if (!extension.StartsWith(".")) extension = "." + extension;

            //拡張子に関連づけるアプリケーションのファイル
            //このファイルがD&Dされたときはコマンドライン引数としてアプリケーションに渡される
            string exePath = "\"" + path + "\" \"%1\"";

            // 登録するキー名
            string className = productName + "." + version;

            // HKEY_CLASSES_ROOT\.ハンドルしたい拡張子
            Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.ClassesRoot;
            Microsoft.Win32.RegistryKey key1 = key.OpenSubKey(extension);
            // An existing extension key is rewritten only when its App value equals productName; a
            // missing App value reads as "" and leaves the key alone.
            if (key1 != null)
            {
                bool result = productName.Equals((string)(key1.GetValue("App", "")));
                key1.Close();
                if (!result) return;
            }

            //拡張子に関連付けるキーを作成
            Microsoft.Win32.RegistryKey key2 = key.CreateSubKey(extension);
            // The default value points at the class key, and App marks the key as this product's
            // for later checks by both methods.
            key2.SetValue("", className);
            key2.SetValue("App", productName);
            key2.Close();

            //拡張子に関連付けられたキー
            Microsoft.Win32.RegistryKey key3 = key.CreateSubKey(className);
            key3.SetValue("", description);
            key3.Close();

            //shellキーを作成
            //shellキーの標準値は省略された場合は"open"と解釈される
            Microsoft.Win32.RegistryKey key4 = key.CreateSubKey(className + "\\shell\\open\\command");
            // The open verb's command runs the executable with the file path quoted as its
            // argument.
            key4.SetValue("", exePath);
            key4.Close();

            //DefaultIcon
            Microsoft.Win32.RegistryKey key5 = key.CreateSubKey(className + "\\DefaultIcon");
            // Icon index 0 of the executable.
            key5.SetValue("", path + "," + 0);
            key5.Close();
        }
        /// <summary>
        /// 拡張子と実行アプリケーションの関連付けを解除します。
        /// </summary>
        /// <param name="extension">登録する拡張子</param>
        /// <param name="productName">プロダクト名</param>
        /// <param name="version">バージョン</param>
        public static void unassociateFileExtension(string extension, string productName, string version)
        {
            //指定した拡張子の頭にピリオドをつける
            extension = extension.ToLower();
            if (!extension.StartsWith(".")) extension = "." + extension;

            // HKEY_CLASSES_ROOT\.ハンドルしたい拡張子
            string className = productName + "." + version;

            Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.ClassesRoot;
            Microsoft.Win32.RegistryKey key1 = key.OpenSubKey(extension);
            // Nothing is removed unless the extension key exists and its App value names this
            // product.
            bool result = key1 != null && productName.Equals((string)(key1.GetValue("App", "")));
            if (key1 != null) key1.Close();
            if (!result) return;

            //拡張子に関連付けるキーを削除
            key.DeleteSubKeyTree(extension);

            //拡張子に関連付けられたキーを削除
            key.DeleteSubKeyTree(className);
        }

        /// <summary>
        /// 拡張子が.mpoのファイルがこのアプリケーションで開くように設定します。
        /// </summary>
        public static void associateMPO() {
            string extension = ".mpo";
            string productName = Application.ProductName;
            // Only the text before the first comma of ProductVersion is used, so the class key
            // name matches between associateMPO and unassociateMPO.
            string version = Application.ProductVersion.Split(',')[0];
            string description = "3D Photo File";
            string path = System.Windows.Forms.Application.ExecutablePath;
            utilForm.associateFileExtension(extension, productName, version, description, path);
        }

        /// <summary>
        /// もし関連付けられているとき、拡張子が.mpoのファイルがこのアプリケーションで開くように設定を解除します。
        /// </summary>
        public static void unassociateMPO() {
            // Uses the same extension, product and version text as associateMPO, so it targets the
            // keys that method wrote.
            string extension = ".mpo";
            string productName = Application.ProductName;
            string version = Application.ProductVersion.Split(',')[0];
            utilForm.unassociateFileExtension(extension, productName, version);
        }

        /// <summary>
        /// Pairs an index with either an int or a string payload; the payload not given keeps its
        /// default value.
        /// </summary>
        public class IndexSorterElement : IComparable
        {
            public int index;
            public int paramInt;
            public string paramString;

            public IndexSorterElement(int index, int param)
            {
                this.index = index;
                paramInt = param;
            }

            public IndexSorterElement(int index, string param)
            {
                this.index = index;
                paramString = param;
            }

            public int CompareTo(object obj)
            {
                // Orders by index in ascending order by subtraction.
                return index - ((IndexSorterElement)obj).index;
            }
        }

        /// <summary>
        /// Collects payloads with indices, sorts them by index, and then extracts the payloads in
        /// that order. For example, Add(2, "b"), Add(1, "a") and Sort give ["a", "b"] from
        /// ParamToArray(typeof(string)).
        /// </summary>
        public class IndexSorter
        {
            List<IndexSorterElement> lst = new List<IndexSorterElement>();

            public void Add(int index, object param)
            {
                // Only int and string payloads are accepted; anything else throws
                // ArgumentException.
                if (param is int)
                {
                    lst.Add(new IndexSorterElement(index, (int)param));
                }
                else if (param is string)
                {
                    lst.Add(new IndexSorterElement(index, (string)param));
                }
                else throw new ArgumentException();
            }

            public void Sort()
            {
                // List.Sort is not stable, so entries with equal indices have no set order.
                lst.Sort();
            }

            public List<IndexSorterElement> getList()
            {
                return lst;
            }

            public int Count { get { return lst.Count; } }

            /// <summary>
            /// The result is an int[] or a string[] that must be cast by the caller; elements added
            /// with the other payload type come out as 0 or null.
            /// </summary>
            public object ParamToArray(Type type)
            {
                if (type.Equals(typeof(int)))
                {
                    int[] rc = new int[lst.Count];
                    int n = 0;
                    foreach (IndexSorterElement e in lst)
                    {
                        rc[n++] = e.paramInt;
                    }
                    return rc;
                }
                else if (type.Equals(typeof(string)))
                {
                    string[] rc = new string[lst.Count];
                    int n = 0;
                    foreach (IndexSorterElement e in lst)
                    {
                        rc[n++] = e.paramString;
                    }
                    return rc;
                }
                throw new ArgumentException();
            }
        }

        public class StringSorter : IComparable
        {
            public string index;

            public StringSorter(string index)
            {
                this.index = index;
            }

            public int CompareTo(object obj)
            {
                string ss = ((StringSorter)obj).index;
                // Strings are compared character by character with compareChar; when one is a
                // prefix of the other, the shorter comes first.
                for (int n = 0, m = 0; n < index.Length && m < ss.Length; n++, m++)
                {
                    char cc = index[n];
                    char ds = ss[m];
                    int rt = compareChar(cc, ds);
                    if (rt != 0) return rt;
                }
                return index.Length - ss.Length;
            }
            private static bool IsZenkaku(char c)
            {
                // Any code above 0x80 counts, except the ranges IsHankakuKana tests.
                return 0x80 < c && !IsHankakuKana(c);
            }
            private static bool IsHankakuKana(char c)
            {
                return 0xFF61 <= c && c <= 0xFF9F || 0xFFE8 <= c && c <= 0xFFEE;
            }
            private static bool IsNumber(char c)
            {
                return '0' <= c && c <= '9' || '０' <= c && c <= '９';
            }
            private static bool IsAlphabet(char c)
            {
                return 'a' <= c && c <= 'z' || 'A' <= c && c <= 'Z' ||
                        'ａ' <= c && c <= 'ｚ' || 'Ａ' <= c && c <= 'Ｚ';
            }
            private static bool IsUpper(char c)
            {
                return 'A' <= c && c <= 'Z' || 'Ａ' <= c && c <= 'Ｚ';
            }

            private static int compareChar(char c1, char c2)
            {
                // Characters flagged by IsZenkaku sort after all others. Next come digits, which
                // sort before letters and other characters, and letters, which sort before the
                // remaining characters.
                if (IsZenkaku(c1))
                {
                    if (!IsZenkaku(c2)) return 1;
                }
                else if (IsZenkaku(c2)) return -1;

                if (IsNumber(c1))
                {
                    if (!IsNumber(c2)) return -1;
                }
                else if (IsNumber(c2)) return 1;

                if (IsAlphabet(c1))
                {
                    if (!IsAlphabet(c2)) return -1;
                    char ft = c1;
                    char sf = c2;
                    // Adding 0x20 lower-cases both ASCII and full-width letters, so "a" and "B"
                    // compare as 'a' against 'b'.
                    if (IsUpper(c1)) ft = (char)(ft + 0x20);
                    if (IsUpper(c2)) sf = (char)(sf + 0x20);
                    // For the same letter, lowercase comes first, so "a" sorts before "A".
                    if (ft == sf)
                    {
                        if (IsUpper(c1))
                        {
                            if (!IsUpper(c2)) return 1;
                        }
                        else if (IsUpper(c2)) return -1;
                    }
                    c1 = ft;
                    c2 = sf;
                }
                else if (IsAlphabet(c2)) return 1;

                // Any remaining tie is broken by code point, using the folded values for letters.
                return c1 - c2;
            }
        }
    } // utilForm
} // mpoView
