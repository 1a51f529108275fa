/*
 * Sets up the stereo photo viewer form and handles each finished image load. On Load it resets the
 * file list, wires the mpoBox callbacks, restores the saved split and direction modes, and starts
 * the loader thread. It then opens the first command-line argument that is not an option. Paths
 * reach the loader through queueLoadImage and eventLoadImage. When mpoBox raises ImageLoaded, the
 * form resizes itself to the image, finds the file's position in its folder, updates the counter
 * and lets mpoBox draw again.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Imaging;
using System.Resources;
using System.Timers;
using System.Collections;
using System.Threading;

namespace mpoView
{
	public partial class FormPhotoView : Form
	{
		//入力ステート
		private Point ptScroll = Point.Empty;
		/// <summary>
		/// One Set wakes setCurrentFileThread once, and several Sets before it wakes collapse into
		/// a single wake. The thread then drains the queue and loads only the last path.
		/// </summary>
		private AutoResetEvent eventLoadImage = new AutoResetEvent(false);
		/// <summary>
		/// Synchronized because setCurrentFile enqueues on the UI thread while the loader thread
		/// dequeues.
		/// </summary>
		private Queue queueLoadImage = Queue.Synchronized(new Queue());
		/// <summary>
		/// Debounces resizes: each ClientSizeChanged restarts it, so only the last change within
		/// the interval triggers a relayout.
		/// </summary>
		private System.Timers.Timer timerResize = new System.Timers.Timer();

		public FormPhotoView()
		{
			InitializeComponent();
		}

		private void FormPhotoView_Load(object sender, EventArgs e)
		{
			clearFiles();
			
			//Windowの枠サイズ取得
			sizeCtrlOuter = utilForm.getWindowOuterSize(this, mpoBox);
			
			//コールバック設定
			mpoBox.ImageClicked += new EventHandler(mpoBox_Clicked);
			mpoBox.ImageMouseDown += new EventHandler<MouseEventArgs>(mpoBox_MouseDown);
			mpoBox.ImageMouseUp += new EventHandler<MouseEventArgs>(mpoBox_MouseUp);
			mpoBox.ImageMouseMove += new EventHandler<MouseEventArgs>(mpoBox_MouseMove);
			mpoBox.MouseWheel += new MouseEventHandler(mpoBox_MouseWheel);
			mpoBox.ClientSizeChanged += new EventHandler(mpoBox_ClientSizeChanged);
			mpoBox.ImageLoaded += new EventHandler<ImageLoadedEventArgs>(mpoBox_ImageLoaded);
			timerResize.Elapsed += new ElapsedEventHandler(this.OnTimerResizeElapsed);

			//表示モード初期化
			setCurrentSplitMode((MPObox.スプリットモード)Properties.Settings.Default.splitMode);
			setCurrentDirectionMode((MPObox.左右モード)Properties.Settings.Default.DirectionMode);
			mpoBox.Notify(MPObox.通知.ウィンドウ移動);
			
			//MPO読み込み用のスレッドを起動しておく
			threadLoadImage = new Thread(new ThreadStart(setCurrentFileThread));
			threadLoadImage.Name = "setCurrentFileThread";
			// WndProc sets isClosing and signals eventLoadImage on WM_CLOSE so this loop returns
			// and Join can finish.
			threadLoadImage.Start();

			//起動コマンドライン取得
			int k = 0;
			foreach (string x in System.Environment.GetCommandLineArgs()) {
				//実行ファイル名は読み飛ばし
				if (k++ == 0)
					continue;
				// Arguments starting with '-' or '/' are skipped as switches, and only the first
				// remaining one is opened.
				if (x[0] == '-')
					continue;
				if (x[0] == '/')
					continue;
				
				setCurrentFile(x);
				break;
			}
		}

		private void FormPhotoView_Activated(object sender, EventArgs e)
		{
			if (ptScroll.IsEmpty)
				return;

			panelPhotos.AutoScrollPosition = ptScroll;
		}

		private void FormPhotoView_Deactivate(object sender, EventArgs e)
		{
			// Activated writes this back to AutoScrollPosition; an empty point means nothing to
			// restore.
			ptScroll = new Point(panelPhotos.HorizontalScroll.Value, panelPhotos.VerticalScroll.Value);
		}
		
		private void FormPhotoView_LocationChanged(object sender, EventArgs e)
		{
			if (getCurrentSplitMode() == MPObox.スプリットモード.LineByLine) {
				//ズレる可能性があるのでLayoutを更新しておく
				mpoBox_ClientSizeChanged(sender, e);
			}
		}

		private void panelPhotos_Scroll(object sender, ScrollEventArgs e)
		{
			// Keeps the vertical offset even in LineByLine mode, for example 7 & ~1 = 6.
			if (getCurrentSplitMode() == MPObox.スプリットモード.LineByLine &&
					e.ScrollOrientation == ScrollOrientation.VerticalScroll &&
					(panelPhotos.VerticalScroll.Value & 1) != 0) {
				panelPhotos.VerticalScroll.Value = panelPhotos.VerticalScroll.Value & ~1;
			}
		}

		private void mpoBox_ImageLoaded(object sender, ImageLoadedEventArgs arg)
		{
			//終了判定
			if (isClosing)
				return;
				
			if (arg.message == null) {
				updateImageStatus();

				//リサイズ予測
				Rectangle rcOld = ClientRectangle;
				Point ptWinOld = Location;
				mpoBox.Dock = DockStyle.Fill;
				Size = fitWindowSize(arg.width, arg.height);
				Rectangle rcDisp = Screen.GetBounds(panelPhotos);
				Location = new Point(rcDisp.X, rcDisp.Y);
				Refresh();
				// When neither the client size nor, in LineByLine, the window's Y parity changed,
				// no timer relayout is needed, so the pending timer is stopped and the image is
				// set here.
				if (rcOld.Size.Equals(ClientRectangle.Size) &&
						(getCurrentSplitMode() != MPObox.スプリットモード.LineByLine ||
						 (ptWinOld.Y & 1) == (Location.Y & 1))) {
					//リサイズイベントが発生しない場合はこのスレッドから描画する．
					timerResize.Stop();
					mpoBox.setPicImage(arg.img);
				}
				
				//同一ディレクトリ内のファイルを検索
				IndexFilesInSourceDir = 0;
				// Case-insensitive match, so the index still points to the file when only the
				// letter case of the path differs.
				string strSrc = sourcePath.ToLower();
				foreach (string item in filesInSourceDir) {
					if (item.ToLower().Equals(strSrc))
						break;
					IndexFilesInSourceDir++;
				}
			} else {
				//エラー報告
				MessageBox.Show(this, arg.message,
						Properties.Resources.エラーキャプション,
						MessageBoxButtons.OK, MessageBoxIcon.Error);
				// Emptying the list makes the counter text below blank.
				clearFiles();
			}
			
			//ファイル数を表示
			toolStripTextBoxファイル数.Text = 0 == filesInSourceDir.Length ? ""
								: string.Format("{0}/{1}", IndexFilesInSourceDir + 1, filesInSourceDir.Length);
			
			//mpoBoxに描画権を再度与える．
			mpoBox.IsDrawable = true;
			Cursor = Cursors.Arrow;
		}
	}
}
