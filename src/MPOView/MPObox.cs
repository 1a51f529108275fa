/*
 * Loads a multi-picture file as a left and right image of equal size plus a parallax array. It
 * then composes them into one bitmap for the chosen split mode and left/right order, either at the
 * client size for display in an inner PictureBox or at image size for saving. Setting MPOpath
 * reads and splits the file on the calling thread, then posts to the UI thread, which swaps in the
 * new images, disposes the old ones, raises ImageLoaded and takes focus. The SplitMode, LrMode and
 * Parallax setters and a window-move Notify all go through redraw, which composes only when
 * IsDrawable is set and images are loaded.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Windows.Forms;
using mpoView.Properties;

namespace mpoView
{
	/// <summary>
	/// MPOの左右画像を読み込み，表示形態に合わせて合成して表示するコントロールです。
	/// </summary>
	internal class MPObox : UserControl
	{
		/// <summary>
		/// composeImage handles LineByLine, SideBySide, StereoScope and Parallelled in their own
		/// branches; Lonly, Ronly, Unknown and any other value fall to the single-image branch,
		/// where only Ronly picks the second image.
		/// </summary>
		public enum スプリットモード
		{
			LineByLine,
			SideBySide,
			StereoScope,
			Parallelled,
			Lonly,
			Ronly,
			Unknown,
		}

		/// <summary>
		/// 逆方向 swaps the pair in every composition and in separate saves; its integer value, 0 or
		/// 1, also feeds the row parity in LineByLine.
		/// </summary>
		public enum 左右モード
		{
			正方向,
			逆方向,
		}

		public enum 通知
		{
			ウィンドウ移動,
		}

		public event EventHandler<ImageLoadedEventArgs> ImageLoaded;
		public event EventHandler ImageClicked;
		public event EventHandler<MouseEventArgs> ImageMouseDown;
		public event EventHandler<MouseEventArgs> ImageMouseUp;
		public event EventHandler<MouseEventArgs> ImageMouseMove;

		/// <summary>
		/// picBox holds the displayed bitmap; replace it only through setPicImage so the previous
		/// one gets disposed.
		/// </summary>
		private PictureBox picBox = new PictureBox();
		private string mpoPath;
		private Image[] images;		//左右画像
		/// <summary>
		/// Null when the file yields no parallax data; otherwise the camera type is stored as a
		/// number at ParserExif.視差情報タイプ_インデックス inside this array.
		/// </summary>
		private int[] parallax;
		private スプリットモード splitMode;
		private 左右モード lrMode;
		private Size viewSize;

		public MPObox()
		{
			picBox.Dock = DockStyle.Fill;
			// Click and mouse events of the inner PictureBox are re-raised with this control as
			// sender.
			picBox.Click += (s, e) => { if (ImageClicked != null) ImageClicked(this, e); };
			picBox.MouseDown += (s, e) => { if (ImageMouseDown != null) ImageMouseDown(this, e); };
			picBox.MouseUp += (s, e) => { if (ImageMouseUp != null) ImageMouseUp(this, e); };
			picBox.MouseMove += (s, e) => { if (ImageMouseMove != null) ImageMouseMove(this, e); };
			Controls.Add(picBox);
		}

		/// <summary>
		/// redraw does nothing until this is true, so mode changes made before it compose nothing.
		/// </summary>
		public bool IsDrawable { get; set; }

		public string MPOpath
		{
			get { return mpoPath; }
			set {
				// A null path clears path, images and parallax without raising ImageLoaded and
				// without clearing the shown picture.
				if (value == null) {
					mpoPath = null;
					if (images != null)
						Array.ForEach(images, i => i.Dispose());
					images = null;
					parallax = null;
					return;
				}
				//読み込みは呼び出し元スレッドで行う
				ImageLoadedEventArgs arg = new ImageLoadedEventArgs();
				Image[] imgs = null;
				int[] par = null;
				// The extension check comes first; a file that passes it but fails to split or
				// parse, or has halves of different sizes, gets the non-MPO message instead.
				if (!UtilMPO.isMPO(value)) {
					arg.message = Resources.画像ファイル拡張子エラー;
				} else {
					try {
						imgs = loadMPO(value, out par);
					}
					catch (Exception) {
						arg.message = Resources.画像非MPOエラー;
					}
				}
				//結果の反映と通知はUIスレッドで行う
				BeginInvoke(new MethodInvoker(() => {
					// This runs on the UI thread, so swapping images cannot overlap a redraw; the
					// old pair is disposed before the new one is stored.
					if (images != null)
						Array.ForEach(images, i => i.Dispose());
					// On failure the path becomes null and the picture is cleared, so an error
					// leaves nothing loaded.
					mpoPath = imgs == null ? null : value;
					images = imgs;
					parallax = par;
					if (imgs == null) {
						setPicImage(null);
					} else {
						// composeView returns null for a zero-sized client area, and arg.img is
						// then null.
						arg.img = composeView();
						bool isWide = splitMode == スプリットモード.StereoScope || splitMode == スプリットモード.Parallelled;
						// The reported size is the composed size at image scale: a 160x120 pair
						// reports 320x120 for StereoScope and Parallelled, 160x120 otherwise.
						arg.width = ImageSize.Width * (isWide ? 2 : 1);
						arg.height = ImageSize.Height;
					}
					if (ImageLoaded != null)
						ImageLoaded(this, arg);
					//キー操作を画像で受ける
					Focus();
				}));
			}
		}

		public Size ImageSize
		{
			// loadMPO rejects a mismatched pair, so the left image's size stands for both.
			get { return images == null ? Size.Empty : images[0].Size; }
		}

		public Size ViewSize
		{
			get { return viewSize; }
		}

		public int[] Parallax
		{
			get { return parallax; }
			// The array is stored as given and the view recomposed; only LineByLine uses it.
			set {
				parallax = value;
				redraw();
			}
		}

		public ParserExif.視差情報タイプ CameraType
		{
			// Needs a loaded file with parallax data, since the type is read out of the parallax
			// array.
			get { return (ParserExif.視差情報タイプ)parallax[ParserExif.視差情報タイプ_インデックス]; }
		}

		public スプリットモード SplitMode
		{
			get { return splitMode; }
			set {
				splitMode = value;
				redraw();
			}
		}

		public 左右モード LrMode
		{
			get { return lrMode; }
			set {
				lrMode = value;
				redraw();
			}
		}

		//左右キーはフォーカス移動でなく視差の移動に使う
		protected override bool IsInputKey(Keys keyData)
		{
			// Returning true for Left and Right lets them reach the key handlers instead of moving
			// focus.
			return keyData == Keys.Left || keyData == Keys.Right || base.IsInputKey(keyData);
		}

		public void Notify(通知 n)
		{
			// LineByLine depends on the screen row of the image's top, so a moved window must
			// recompose.
			if (n == 通知.ウィンドウ移動)
				redraw();
		}

		public void setPicImage(Image img)
		{
			Image old = picBox.Image;
			picBox.Image = img;
			// The PictureBox holds the only reference to its image, so the old one is disposed
			// once replaced; passing the same instance again keeps it.
			if (old != null && old != img)
				old.Dispose();
		}

		public void saveImageLineByLine()
		{
			saveImage(スプリットモード.LineByLine);
		}

		public void saveImageSideBySide()
		{
			saveImage(スプリットモード.SideBySide);
		}

		public void saveImageParallelled()
		{
			saveImage(スプリットモード.Parallelled);
		}

		public void saveImageSeparated(int from, int to)
		{
			string path = askSavePath("PNG Image|*.png|JPEG Image|*.jpg;*.jpeg|All Files|*.*", "Save Separated As");
			if (path != null)
				writeSeparated(from, to, path);
		}

		private void saveImage(スプリットモード mode)
		{
			string path = askSavePath("JPEG Image|*.jpg;*.jpeg|PNG|*.png|BMP|*.bmp|TIFF|*.tif;*.tiff|All Files|*.*", "Save Image As");
			if (path != null)
				writeImage(mode, path);
		}

		//表示形態に合わせて画像サイズで合成し保存
		internal void writeImage(スプリットモード mode, string path)
		{
			Size sz = ImageSize;
			// Parallelled keeps both images at full size next to each other, so a 160-wide pair
			// saves 320 wide; the other modes stay 160.
			int width = mode == スプリットモード.Parallelled ? sz.Width * 2 : sz.Width;
			Size view;
			// top 0 makes LineByLine start with rows in LrMode order wherever the window sits; the
			// view size is discarded.
			using (Image img = composeImage(mode, width, sz.Height, 0, out view))
				img.Save(path, getFormat(path));
		}

		//左右画像を個別のファイルに保存
		internal void writeSeparated(int from, int to, string path)
		{
			Image[] pics = getOrderedImages();
			// Indexes refer to the LrMode-ordered pair with to exclusive: (0,1) writes the first
			// image only, (0,2) both.
			for (int i = from; i < to; i++) {
				// With exactly one file the chosen path is used as is; otherwise index 0 gets _L
				// and index 1 _R, so two.png becomes two_L.png and two_R.png, and in reverse mode
				// _L holds the right image.
				string file = to - from == 1 ? path
					: Path.Combine(Path.GetDirectoryName(path),
						Path.GetFileNameWithoutExtension(path) + (i == 0 ? "_L" : "_R") + Path.GetExtension(path));
				pics[i].Save(file, getFormat(file));
			}
		}

		//拡張子から保存形式を決める．不明な拡張子はPNG
		private static ImageFormat getFormat(string path)
		{
			// A missing or unknown extension saves as PNG.
			return utilForm.getImageFormatFromExtension(path) ?? ImageFormat.Png;
		}

		//保存先を問い合わせる．JPEGは不可逆圧縮なので確認する
		private string askSavePath(string filter, string title)
		{
			using (SaveFileDialog dlg = new SaveFileDialog()) {
				dlg.DefaultExt = "jpg";
				dlg.Filter = filter;
				dlg.Title = title;
				if (dlg.ShowDialog(this) != DialogResult.OK)
					return null;
				// Choosing JPEG shows a lossy-compression warning; any answer but Yes returns
				// null, just like cancelling the dialog.
				if (ImageFormat.Jpeg.Equals(utilForm.getImageFormatFromExtension(dlg.FileName)) &&
						MessageBox.Show(this, Resources.画像不可逆圧縮警告, Resources.警告キャプション,
							MessageBoxButtons.YesNo, MessageBoxIcon.Warning) != DialogResult.Yes)
					return null;
				return dlg.FileName;
			}
		}

		//MPOを左右のJPEGに分けて読み込み，視差を取得
		private static Image[] loadMPO(string path, out int[] par)
		{
			MemoryStream[] ms = new MemoryStream[2];
			using (FileStream fs = File.OpenRead(path))
				UtilMPO.splitMPOtoJPEG(fs, out ms[0], out ms[1]);

			ParserExif[] exifs = new ParserExif[2];
			Image[] imgs = new Image[2];
			try {
				for (int i = 0; i < 2; i++) {
					// The Exif parser and Image.FromStream both read from the start, so each
					// stream is rewound before each of them.
					ms[i].Seek(0, SeekOrigin.Begin);
					exifs[i] = new ParserExif(ms[i], ParserExif.解析モード.JPGファイル);
					ms[i].Seek(0, SeekOrigin.Begin);
					// The MemoryStreams stay open, since an Image created by FromStream can read
					// its stream for as long as it lives.
					imgs[i] = Image.FromStream(ms[i]);
				}
				// Differently sized halves throw IOException, which the MPOpath setter reports as
				// a non-MPO file.
				if (!imgs[0].Size.Equals(imgs[1].Size))
					throw new IOException();
			}
			catch (Exception) {
				//読み込めた方の画像も解放する
				Array.ForEach(imgs, i => { if (i != null) i.Dispose(); });
				// Any image that did load is disposed before rethrowing, so a half-read pair is
				// not kept.
				throw;
			}
			par = UtilMPO.getParallax(exifs);
			return imgs;
		}

		//描画可能なら現在のクライアントサイズで再合成して表示
		private void redraw()
		{
			if (!IsDrawable || images == null)
				return;
			setPicImage(composeView());
		}

		private Image composeView()
		{
			Size sz = ClientSize;
			// A zero-sized control yields null, which setPicImage shows as an empty picture.
			if (sz.Width <= 0 || sz.Height <= 0)
				return null;
			// The screen Y of the picture's top lets LineByLine line its rows up with physical
			// screen rows.
			return composeImage(splitMode, sz.Width, sz.Height, picBox.PointToScreen(Point.Empty).Y, out viewSize);
		}

		//左右モードを反映した画像の並び
		private Image[] getOrderedImages()
		{
			// Reverse mode returns a new swapped array; forward mode returns images itself, so
			// callers must not change the result.
			return lrMode == 左右モード.逆方向 ? new Image[] { images[1], images[0] } : images;
		}

		//表示形態に合わせて左右画像を配置した画像を生成する．topは画像上端の画面上の行
		private Bitmap composeImage(スプリットモード mode, int width, int height, int top, out Size view)
		{
			Size isz = images[0].Size;
			if (mode == スプリットモード.LineByLine) {
				//視差がない場合は視差なしで合成
				int[] par = parallax ?? new int[] { 0, 100 };
				Size resized;
				int[] resizedPar;
				Rectangle fit;
				Rectangle shown = UtilMPO.calcInterleavedImageSize(isz.Width, isz.Height, width, height, par,
					out resized, out resizedPar, out fit);
				// The shown rectangle's size becomes the view size, e.g. 320x240 for a 160x120
				// pair in 400x240 without parallax.
				view = shown.Size;
				//画面の奇数行から始まる場合は左右の行を入れ替える
				int order = (int)lrMode ^ ((top + shown.Y) & 1);
				return UtilMPO.makeInterleavedImage(images[0], images[1], width, height,
					(UtilMPO.インタリーブ順)order, par, BackColor);
			}

			Image[] pics = getOrderedImages();
			Rectangle[] rects;
			switch (mode) {
			case スプリットモード.SideBySide:
			case スプリットモード.StereoScope: {
					//SideBySideは1枚分，StereoScopeは2枚分の枠に左右を並べる
					int w = mode == スプリットモード.StereoScope ? isz.Width * 2 : isz.Width;
					Rectangle r = utilForm.calcResizePicture(w, isz.Height, width, height);
					int half = r.Width / 2;
					rects = new Rectangle[] {
						new Rectangle(r.X, r.Y, half, r.Height),
						new Rectangle(r.X + half, r.Y, half, r.Height) };
					view = r.Size;
					break;
				}
			case スプリットモード.Parallelled: {
					//それぞれを半分の幅に収める
					Rectangle r = utilForm.calcResizePicture(isz.Width, isz.Height, width / 2, height);
					rects = new Rectangle[] { r, new Rectangle(r.X + width / 2, r.Y, r.Width, r.Height) };
					view = r.Size;
					break;
				}
			default: {
					//片側のみ
					Rectangle r = utilForm.calcResizePicture(isz.Width, isz.Height, width, height);
					// Ronly takes the second image of the current order, the other modes the
					// first, so in reverse mode Lonly shows the right image.
					pics = new Image[] { pics[mode == スプリットモード.Ronly ? 1 : 0] };
					rects = new Rectangle[] { r };
					view = r.Size;
					break;
				}
			}

			// The bitmap covers the whole target size; everything outside the drawn rectangles
			// keeps BackColor.
			Bitmap result = new Bitmap(width, height, PixelFormat.Format32bppRgb);
			using (Graphics g = Graphics.FromImage(result)) {
				g.Clear(BackColor);
				g.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.Bilinear;
				for (int i = 0; i < pics.Length; i++)
					g.DrawImage(pics[i], rects[i]);
			}
			return result;
		}
	}
}
