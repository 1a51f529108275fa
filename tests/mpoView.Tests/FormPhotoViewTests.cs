/*
 * Drives the main window end to end: each test writes small MPO files into dir, shows a
 * FormPhotoView, and acts through toolbar clicks, keys and handler methods reached by name. A load
 * finishes on the UI thread after the call returns, so checks after navigation wait until the
 * MPObox is drawable and the file counter reads the expected value. Display mode and left/right
 * order outlive a closed window, so a second Show sees the saved choice.
 */
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace mpoView.Tests
{
	/// <summary>
	/// メインウィンドウから各機能を操作するテストです。
	/// </summary>
	public class FormPhotoViewTests : Ui
	{
		[Fact]
		public void 起動するとモードと左右が表示されEscで終了する()
		{
			FormPhotoView form = Show();
			Assert.Equal("mpoView", form.Text);
			Assert.Equal("Line By Line", Text(form, "toolStripSplitButtonスプリット"));
			Assert.Equal("左右: L -> R", Text(form, "toolStripSplitButton左右"));
			// Outside full screen Escape closes the window; disposal is awaited rather than
			// asserted at once.
			Key(form, Keys.Escape);
			WaitFor(() => form.IsDisposed);
		}

		[Fact]
		public void ファイル名だけで開くとタイトルと状態とファイル数が表示される()
		{
			Write("a.mpo");
			Write("b.mpo");
			Write("c.mpo");
			FormPhotoView form = Show();
			// A bare file name resolves against the current directory, and the title then shows
			// the full path.
			Directory.SetCurrentDirectory(dir);
			Open(form, "b.mpo");
			Assert.Equal("mpoView - " + Path.Combine(dir, "b.mpo"), form.Text);
			Assert.StartsWith("160 x 120", Text(form, "toolStripStatusLabel画像サイズ"));
			// The counter is position/total in the folder, so b among a, b and c is 2/3.
			Assert.Equal("2/3", Text(form, "toolStripTextBoxファイル数"));

			// ドロップは1ファイルだけ受ける
			DragEventArgs drop = new DragEventArgs(new DataObject(DataFormats.FileDrop, new[] { Path.Combine(dir, "c.mpo") }),
				0, 0, 0, DragDropEffects.All, DragDropEffects.None);
			Call(form, "FormPhotoView_DragEnter", form, drop);
			// A single dropped file is accepted with Move, and the drop loads it, moving the
			// counter to the last position.
			Assert.Equal(DragDropEffects.Move, drop.Effect);
			Call(form, "FormPhotoView_DragDrop", form, drop);
			MPObox box = Get<MPObox>(form, "mpoBox");
			WaitFor(() => box.IsDrawable && Text(form, "toolStripTextBoxファイル数") == "3/3");
		}
	
		[Fact]
		public void 表示形態は設定に保存され次の起動で復元される()
		{
			Write("a.mpo");
			FormPhotoView form = Show();
			Open(form, Path.Combine(dir, "a.mpo"));
			Click(form, "stereoScopeToolStripMenuItem");
			MPObox box = Get<MPObox>(form, "mpoBox");
			Assert.Equal(MPObox.スプリットモード.StereoScope, box.SplitMode);
			// The status shows the image size first and the composed view size in parentheses.
			Assert.Equal("160 x 120(" + box.ViewSize.Width + " x " + box.ViewSize.Height + ")", Text(form, "toolStripStatusLabel画像サイズ"));
			form.Close();

			// A fresh window restores the mode chosen before closing, both in the toolbar text and
			// in the box.
			FormPhotoView next = Show();
			Assert.Equal("Stereo Scope", Text(next, "toolStripSplitButtonスプリット"));
			Assert.Equal(MPObox.スプリットモード.StereoScope, Get<MPObox>(next, "mpoBox").SplitMode);
		}

		[Fact]
		public void 左右の順は設定に保存され次の起動で復元される()
		{
			FormPhotoView form = Show();
			// This menu item selects the reversed order, shown as R -> L.
			Click(form, "モード2ToolStripMenuItem");
			Assert.Equal("左右: R -> L", Text(form, "toolStripSplitButton左右"));
			form.Close();

			FormPhotoView next = Show();
			Assert.Equal("左右: R -> L", Text(next, "toolStripSplitButton左右"));
			Assert.Equal(MPObox.左右モード.逆方向, Get<MPObox>(next, "mpoBox").LrMode);
		}

		[Fact]
		public void フォルダ内のファイルをボタンとキーとホイールと番号で移動する()
		{
			string a = Write("a.mpo");
			Write("b.mpo");
			string c = Write("c.mpo");
			FormPhotoView form = Show();
			MPObox box = Get<MPObox>(form, "mpoBox");
			Open(form, a);
			string counter = "toolStripTextBoxファイル数";

			Click(form, "toolStripButton次画像");
			Ui.WaitFor(() => box.IsDrawable && Text(form, counter) == "2/3");
			Key(form, Keys.PageDown);
			Ui.WaitFor(() => box.IsDrawable && Text(form, counter) == "3/3");
			Assert.Equal(c, box.MPOpath);
			Click(form, "toolStripButton前画像");
			Ui.WaitFor(() => box.IsDrawable && Text(form, counter) == "2/3");
			// A positive wheel delta steps back, like the previous button.
			Call(box, "OnMouseWheel", new MouseEventArgs(MouseButtons.None, 0, 0, 0, 120));
			Ui.WaitFor(() => box.IsDrawable && Text(form, counter) == "1/3");
			Assert.Equal(a, box.MPOpath);

			// 番号を入力して確定（MonoはContainerControl.Validateが未実装のため検証イベントを直接呼ぶ）．範囲外は元に戻す
			ToolStripTextBox box数 = Get<ToolStripTextBox>(form, counter);
			box数.Text = "3";
			Call(form, "toolStripTextBoxファイル数_Validating", box数, new CancelEventArgs());
			Ui.WaitFor(() => box.IsDrawable && Text(form, counter) == "3/3");
			// An index beyond the file count is rejected and the counter keeps the current
			// position.
			box数.Text = "9";
			Call(form, "toolStripTextBoxファイル数_Validating", box数, new CancelEventArgs());
			Assert.Equal("3/3", Text(form, counter));

			// 別のフォルダのファイルを開いた直後（読み込み完了前）も新しい一覧の位置から動く
			Directory.CreateDirectory(Path.Combine(dir, "d"));
			string x = Write(Path.Combine("d", "x.mpo"));
			// PageUp right after switching folders, before the load finishes, must move within the
			// new one-file list, so the counter stays at 1/1.
			Call(form, "setCurrentFile", x);
			Key(form, Keys.PageUp);
			Ui.WaitFor(() => box.IsDrawable && Text(form, counter) == "1/1");
			Assert.Equal(x, box.MPOpath);
		}

		[Fact]
		public void 拡大縮小でウィンドウがリサイズされ等倍で画像の大きさに戻る()
		{
			Write("a.mpo");
			FormPhotoView form = Show();
			Open(form, Path.Combine(dir, "a.mpo"));
			System.Drawing.Size full = form.Size;

			// One zoom-in grows the window, two zoom-outs take it below the original, and
			// disabling zoom restores the exact size from the load.
			Click(form, "toolStripButtonZoomIn");
			Assert.True(form.Width > full.Width && form.Height > full.Height);
			Click(form, "toolStripButtonZoomOut");
			Click(form, "toolStripButtonZoomOut");
			Assert.True(form.Width < full.Width && form.Height < full.Height);
			Click(form, "toolStripButtonZoomDisable");
			Assert.Equal(full, form.Size);
		}

		[Fact]
		public void 視差をメーカーノートから表示しボタンと矢印キーでずらす()
		{
			Write("n.mpo", MpoFile.Maker.Nintendo);
			Write("f.mpo", MpoFile.Maker.FUJIFILM);
			FormPhotoView form = Show();
			MPObox box = Get<MPObox>(form, "mpoBox");
			string status = "toolStripStatusLabel画像サイズ";
			Open(form, Path.Combine(dir, "n.mpo"));
			// The status reports the parallax value and camera type read from the maker note on
			// the first image.
			Assert.Contains("[parallax=-4 NindendoDS]", Text(form, status));
			System.Drawing.Size view = box.ViewSize;

			// 開いた画像がキーを受け，左右キーをフォーカス移動に使わない
			Assert.True(box.Focused);
			Assert.True((bool)Call(box, "IsInputKey", Keys.Right));
			// One button click and one Right key each shift the parallax by one step, from -4 to
			// -2, which changes the interleaved view size.
			Click(form, "toolStripButtonParallaxRight");
			Key(form, Keys.Right);
			Assert.Contains("[parallax=-2 NindendoDS]", Text(form, status));
			Assert.NotEqual(view, box.ViewSize);
			Key(form, Keys.Left);
			Click(form, "toolStripButtonParallaxLeft");
			// One Left key and one button click undo both steps, restoring the original view size.
			Assert.Equal(view, box.ViewSize);

			Open(form, Path.Combine(dir, "f.mpo"));
			// The second test file carries its note on the right image and reports -3.
			Assert.Contains("[parallax=-3 FUJIFILM]", Text(form, status));
		}

		[Fact]
		public void フルスクリーンはクリックでバーを切り替えEscで戻る()
		{
			Write("a.mpo");
			FormPhotoView form = Show();
			Open(form, Path.Combine(dir, "a.mpo"));
			ToolStripContainer bars = Get<ToolStripContainer>(form, "toolStripContainer");

			Click(form, "toolStripButtonフルスクリーン");
			Assert.True(form.isFullScreen());
			Assert.False(bars.TopToolStripPanelVisible);
			// Clicking the picture while in full screen brings the top bars back.
			Call(Get<Control>(Get<MPObox>(form, "mpoBox"), "picBox"), "OnClick", System.EventArgs.Empty);
			Assert.True(bars.TopToolStripPanelVisible);
			// In full screen Escape only leaves full screen; the window stays open.
			Key(form, Keys.Escape);
			Assert.False(form.isFullScreen());
			Assert.True(bars.BottomToolStripPanelVisible);
			Assert.False(form.IsDisposed);
		}
	
		[Fact]
		public void ヘルプボタンでバージョン情報を開きOKで閉じる()
		{
			FormPhotoView form = Show();
			string name = null, version = null;
			// The About dialog is modal, so a timer polls the open forms, reads both labels and
			// presses OK while the click below is still blocked; a Windows Forms timer ticks on
			// the UI thread inside the modal loop.
			Timer timer = new Timer();
			timer.Interval = 100;
			timer.Tick += (s, e) => {
				FormDialogAbout about = Application.OpenForms.OfType<FormDialogAbout>().FirstOrDefault();
				if (about == null)
					return;
				timer.Stop();
				name = Get<Label>(about, "labelアプリケーション名").Text;
				version = Get<Label>(about, "labelバージョン").Text;
				Get<Button>(about, "buttonOK").PerformClick();
			};
			timer.Start();
			// モーダルなので閉じるまで戻らない
			Click(form, "toolStripButtonHelp");
			Assert.Equal("mpoView", name);
			// The version label must equal the assembly's informational version exactly.
			Assert.Equal(typeof(FormPhotoView).Assembly.GetCustomAttributes(typeof(System.Reflection.AssemblyInformationalVersionAttribute), false)
				.Cast<System.Reflection.AssemblyInformationalVersionAttribute>().Single().InformationalVersion, version);
		}
	}
}
