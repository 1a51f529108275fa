/*
 * Tests MPObox directly in a 400x240 form placed at the screen origin, with IsDrawable already set
 * so each mode change recomposes. Load sets MPOpath and waits for ImageLoaded, since the result is
 * applied through the UI thread afterwards. Sample points are checked against the red left image,
 * the blue right image or the background, in event images, in the shown picture and in saved
 * files.
 */
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Windows.Forms;
using Xunit;

namespace mpoView.Tests
{
	/// <summary>
	/// MPOboxの読み込み・合成・保存の規則のテストです。クライアントは400x240，画像は160x120（左が赤，右が青）。
	/// </summary>
	public class MPOboxTests : Ui
	{
		private readonly MPObox box = new MPObox();

		public MPOboxTests()
		{
			Form form = new Form();
			form.StartPosition = FormStartPosition.Manual;
			form.Location = new Point(0, 0);
			form.ClientSize = new Size(400, 240);
			box.Size = new Size(400, 240);
			form.Controls.Add(box);
			form.Show();
			box.IsDrawable = true;
		}

		private ImageLoadedEventArgs Load(string path)
		{
			ImageLoadedEventArgs arg = null;
			box.ImageLoaded += (s, e) => arg = e;
			box.MPOpath = path;
			WaitFor(() => arg != null);
			return arg;
		}

		private Bitmap Shown()
		{
			return (Bitmap)Get<PictureBox>(box, "picBox").Image;
		}

		// 見本点 "x,y,側;..."（L=左画像，R=右画像，-=背景）
		private static void AssertSides(Bitmap bmp, string samples)
		{
			foreach (string s in samples.Split(';')) {
				string[] p = s.Split(',');
				// Comparing whole "x,y,side" strings makes a failure name the sample point that
				// differed.
				Assert.Equal(p[0] + "," + p[1] + "," + p[2], p[0] + "," + p[1] + "," + Side(bmp, int.Parse(p[0]), int.Parse(p[1])));
			}
		}

		/// <summary>
		/// Expected for a 160x120 pair in 400x240: SideBySide fits 160x120 to 320x240, StereoScope
		/// fits 320x120 to 400x150, Parallelled fits one image in a 200-wide half as 200x150; fullW
		/// is the width reported at image scale.
		/// </summary>
		[Theory]
		[InlineData((int)MPObox.スプリットモード.SideBySide, 320, 240, 160, "20,120,-;100,120,L;300,120,R")]
		[InlineData((int)MPObox.スプリットモード.StereoScope, 400, 150, 320, "200,20,-;100,120,L;300,120,R")]
		[InlineData((int)MPObox.スプリットモード.Parallelled, 200, 150, 320, "100,20,-;100,120,L;300,120,R")]
		[InlineData((int)MPObox.スプリットモード.Lonly, 320, 240, 160, "20,120,-;100,120,L;300,120,L")]
		[InlineData((int)MPObox.スプリットモード.Ronly, 320, 240, 160, "20,120,-;100,120,R;300,120,R")]
		public void 表示形態ごとの配置と表示サイズ(int mode, int viewW, int viewH, int fullW, string samples)
		{
			box.SplitMode = (MPObox.スプリットモード)mode;
			ImageLoadedEventArgs arg = Load(Write("a.mpo"));
			Assert.Null(arg.message);
			Assert.Equal(new Size(fullW, 120), new Size(arg.width, arg.height));
			Assert.Equal(new Size(160, 120), box.ImageSize);
			Assert.Equal(new Size(viewW, viewH), box.ViewSize);
			AssertSides((Bitmap)arg.img, samples);
		}

		[Fact]
		public void LineByLineは左右を1行ずつ交互に並べ画面の奇数行から始まると入れ替える()
		{
			box.SplitMode = MPObox.スプリットモード.LineByLine;
			Bitmap view = (Bitmap)Load(Write("a.mpo")).img;
			Assert.Equal(new Size(320, 240), box.ViewSize);
			// Which image lands on row 0 depends on the parity of the control's screen row.
			bool odd = (box.PointToScreen(Point.Empty).Y & 1) != 0;
			AssertSides(view, odd ? "20,0,-;100,0,R;100,1,L" : "20,0,-;100,0,L;100,1,R");

			int top = box.PointToScreen(Point.Empty).Y;
			// Moving the window down one pixel flips that parity, and after Notify the rows swap.
			box.FindForm().Top += 1;
			WaitFor(() => box.PointToScreen(Point.Empty).Y != top);
			box.Notify(MPObox.通知.ウィンドウ移動);
			AssertSides(Shown(), odd ? "100,0,L;100,1,R" : "100,0,R;100,1,L");
		}

		[Fact]
		public void 逆方向は左右の画像を入れ替える()
		{
			box.SplitMode = MPObox.スプリットモード.SideBySide;
			Load(Write("a.mpo"));
			box.LrMode = MPObox.左右モード.逆方向;
			AssertSides(Shown(), "100,120,R;300,120,L");
			box.SplitMode = MPObox.スプリットモード.Lonly;
			// In reverse order Lonly shows the right image, because it takes the first image of
			// the swapped pair.
			AssertSides(Shown(), "200,120,R");

			// In reverse LineByLine an even screen row puts the right image on row 0; returning to
			// forward order flips it.
			string row0 = box.PointToScreen(Point.Empty).Y % 2 == 0 ? "R" : "L";
			box.SplitMode = MPObox.スプリットモード.LineByLine;
			AssertSides(Shown(), "100,0," + row0);
			box.LrMode = MPObox.左右モード.正方向;
			AssertSides(Shown(), "100,0," + (row0 == "R" ? "L" : "R"));
		}

		[Fact]
		public void 視差はNintendoとFUJIFILMのメーカーノートから読みLineByLineに反映する()
		{
			box.SplitMode = MPObox.スプリットモード.LineByLine;
			Load(Write("n.mpo", MpoFile.Maker.Nintendo));
			// The maker note yields -400 and 100 first for this file, with the camera type in a
			// later slot.
			Assert.Equal(new[] { -400, 100, 0, 0, 0 }, box.Parallax);
			Assert.Equal(ParserExif.視差情報タイプ.NindendoDS, box.CameraType);
			// 320幅の4%をずらした分だけ狭く表示する
			Assert.Equal(new Size(308, 240), box.ViewSize);

			Load(Write("f.mpo", MpoFile.Maker.FUJIFILM));
			Assert.Equal(new[] { -300, 100, 0, 1, 1 }, box.Parallax);
			Assert.Equal(ParserExif.視差情報タイプ.FUJIFILM, box.CameraType);

			// A file without maker notes leaves parallax null and the full 320x240 interleaved
			// view.
			Load(Write("a.mpo"));
			Assert.Null(box.Parallax);
			Assert.Equal(new Size(320, 240), box.ViewSize);
		}

		[Fact]
		public void MPOでないファイルはエラーを報告し読み込み済みを消す()
		{
			Load(Write("a.mpo"));
			string txt = Path.Combine(dir, "a.txt");
			File.WriteAllText(txt, "text");
			// A non-.mpo extension is rejected before reading, and the file loaded earlier is
			// unloaded.
			Assert.Equal(Properties.Resources.画像ファイル拡張子エラー, Load(txt).message);
			Assert.Null(box.MPOpath);

			string jpeg = Path.Combine(dir, "jpeg.mpo");
			using (Bitmap bmp = new Bitmap(160, 120))
				bmp.Save(jpeg, ImageFormat.Jpeg);
			// A plain JPEG renamed to .mpo passes the extension check but fails splitting, giving
			// the non-MPO message.
			Assert.Equal(Properties.Resources.画像非MPOエラー, Load(jpeg).message);
			Assert.Null(box.MPOpath);

			string sizes = Path.Combine(dir, "sizes.mpo");
			// A right image 100 rows high against a 120-row left one is rejected as not MPO.
			MpoFile.Write(sizes, MpoFile.Maker.None, 100);
			Assert.Equal(Properties.Resources.画像非MPOエラー, Load(sizes).message);
		}

		[Theory]
		[InlineData((int)MPObox.スプリットモード.LineByLine, "x.png", 160, "80,0,L;80,1,R")]
		[InlineData((int)MPObox.スプリットモード.SideBySide, "x.bmp", 160, "40,60,L;120,60,R")]
		[InlineData((int)MPObox.スプリットモード.Parallelled, "x.tif", 320, "80,60,L;240,60,R")]
		[InlineData((int)MPObox.スプリットモード.SideBySide, "x.jpg", 160, "40,60,L;120,60,R")]
		public void 保存は画像の大きさで合成し拡張子の形式で書く(int mode, string name, int width, string samples)
		{
			Load(Write("a.mpo"));
			string path = Path.Combine(dir, name);
			box.writeImage((MPObox.スプリットモード)mode, path);
			using (Bitmap saved = new Bitmap(path)) {
				Assert.Equal(utilForm.getImageFormatFromExtension(path), saved.RawFormat);
				Assert.Equal(new Size(width, 120), saved.Size);
				AssertSides(saved, samples);
			}
		}

		[Fact]
		public void 個別保存は左右の順を反映した画像をそれぞれ書く()
		{
			Load(Write("a.mpo"));
			box.LrMode = MPObox.左右モード.逆方向;
			string one = Path.Combine(dir, "one.png");
			// A range of one writes exactly the given name; a range of two adds _L and _R, which
			// in reverse order hold the right and left images.
			box.writeSeparated(0, 1, one);
			box.writeSeparated(0, 2, Path.Combine(dir, "two.png"));
			foreach (string s in new[] { "one.png,R", "two_L.png,R", "two_R.png,L" }) {
				using (Bitmap saved = new Bitmap(Path.Combine(dir, s.Split(',')[0]))) {
					Assert.Equal(new Size(160, 120), saved.Size);
					AssertSides(saved, "80,60," + s.Split(',')[1]);
				}
			}
		}
	}
}
