using System;
using System.Drawing;
using System.IO;
using System.Resources;
using System.Text;
using System.Threading;
using System.Timers;
using System.Windows.Forms;

namespace mpoView
{
	partial class FormPhotoView
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null)) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormPhotoView));
			this.statusStrip = new System.Windows.Forms.StatusStrip();
			this.toolStripStatusLabel画像サイズ = new System.Windows.Forms.ToolStripStatusLabel();
			this.toolStripSplitButtonスプリット = new System.Windows.Forms.ToolStripSplitButton();
			this.lineByLineToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.sideBySideToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.stereoScopeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.parallelledToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.onlyLeftToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.onlyRightToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSplitButton左右 = new System.Windows.Forms.ToolStripSplitButton();
			this.モード1ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.モード2ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.panelPhotos = new System.Windows.Forms.Panel();
			this.mpoBox = new mpoView.MPObox();
			this.contextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.saveImageAsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.saveAsToolStripMenuItemSaveAs = new System.Windows.Forms.ToolStripMenuItem();
			this.saveFileDialogPNG = new System.Windows.Forms.SaveFileDialog();
			this.saveFileDialogImage = new System.Windows.Forms.SaveFileDialog();
			this.toolStripContainer = new System.Windows.Forms.ToolStripContainer();
			this.toolStrip = new System.Windows.Forms.ToolStrip();
			this.toolStripButton開く = new System.Windows.Forms.ToolStripButton();
			this.toolStripButton保存 = new System.Windows.Forms.ToolStripButton();
			this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
			this.toolStripButton前画像 = new System.Windows.Forms.ToolStripButton();
			this.toolStripTextBoxファイル数 = new System.Windows.Forms.ToolStripTextBox();
			this.toolStripButton次画像 = new System.Windows.Forms.ToolStripButton();
			this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
			this.toolStripButtonZoomIn = new System.Windows.Forms.ToolStripButton();
			this.toolStripButtonZoomOut = new System.Windows.Forms.ToolStripButton();
			this.toolStripButtonZoomDisable = new System.Windows.Forms.ToolStripButton();
			this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
			this.toolStripButtonParallaxLeft = new System.Windows.Forms.ToolStripButton();
			this.toolStripButtonParallaxRight = new System.Windows.Forms.ToolStripButton();
			this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
			this.toolStripButtonフルスクリーン = new System.Windows.Forms.ToolStripButton();
			this.toolStripButtonHelp = new System.Windows.Forms.ToolStripButton();
			this.toolStripButtonAbout = new System.Windows.Forms.ToolStripButton();
			this.openFileDialogMPO = new System.Windows.Forms.OpenFileDialog();
			this.statusStrip.SuspendLayout();
			this.panelPhotos.SuspendLayout();
			this.contextMenuStrip.SuspendLayout();
			this.toolStripContainer.BottomToolStripPanel.SuspendLayout();
			this.toolStripContainer.ContentPanel.SuspendLayout();
			this.toolStripContainer.TopToolStripPanel.SuspendLayout();
			this.toolStripContainer.SuspendLayout();
			this.toolStrip.SuspendLayout();
			this.SuspendLayout();
			// 
			// statusStrip
			// 
			this.statusStrip.Dock = System.Windows.Forms.DockStyle.None;
			this.statusStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
									this.toolStripStatusLabel画像サイズ,
									this.toolStripSplitButtonスプリット,
									this.toolStripSplitButton左右});
			this.statusStrip.Location = new System.Drawing.Point(0, 0);
			this.statusStrip.Name = "statusStrip";
			this.statusStrip.Size = new System.Drawing.Size(527, 22);
			this.statusStrip.TabIndex = 0;
			this.statusStrip.Text = "statusStrip1";
			// 
			// toolStripStatusLabel画像サイズ
			// 
			this.toolStripStatusLabel画像サイズ.Margin = new System.Windows.Forms.Padding(0, 3, 10, 2);
			this.toolStripStatusLabel画像サイズ.Name = "toolStripStatusLabel画像サイズ";
			this.toolStripStatusLabel画像サイズ.Size = new System.Drawing.Size(60, 17);
			this.toolStripStatusLabel画像サイズ.Text = "画像サイズ";
			// 
			// toolStripSplitButtonスプリット
			// 
			this.toolStripSplitButtonスプリット.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
			this.toolStripSplitButtonスプリット.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
									this.lineByLineToolStripMenuItem,
									this.sideBySideToolStripMenuItem,
									this.stereoScopeToolStripMenuItem,
									this.parallelledToolStripMenuItem,
									this.onlyLeftToolStripMenuItem,
									this.onlyRightToolStripMenuItem});
			this.toolStripSplitButtonスプリット.Image = ((System.Drawing.Image)(resources.GetObject("toolStripSplitButtonスプリット.Image")));
			this.toolStripSplitButtonスプリット.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.toolStripSplitButtonスプリット.Margin = new System.Windows.Forms.Padding(0, 2, 10, 0);
			this.toolStripSplitButtonスプリット.Name = "toolStripSplitButtonスプリット";
			this.toolStripSplitButtonスプリット.Size = new System.Drawing.Size(71, 20);
			this.toolStripSplitButtonスプリット.Text = "表示形態";
			this.toolStripSplitButtonスプリット.Click += new System.EventHandler(this.toolStripSplitButtonスプリット_Click);
			// 
			// lineByLineToolStripMenuItem
			// 
			this.lineByLineToolStripMenuItem.Name = "lineByLineToolStripMenuItem";
			this.lineByLineToolStripMenuItem.Size = new System.Drawing.Size(152, 22);
			this.lineByLineToolStripMenuItem.Text = "Line By Line";
			this.lineByLineToolStripMenuItem.Click += new System.EventHandler(this.lineByLineToolStripMenuItem_Click);
			// 
			// sideBySideToolStripMenuItem
			// 
			this.sideBySideToolStripMenuItem.Name = "sideBySideToolStripMenuItem";
			this.sideBySideToolStripMenuItem.Size = new System.Drawing.Size(152, 22);
			this.sideBySideToolStripMenuItem.Text = "Side By Side";
			this.sideBySideToolStripMenuItem.Click += new System.EventHandler(this.sideBySideToolStripMenuItem_Click);
			// 
			// stereoScopeToolStripMenuItem
			// 
			this.stereoScopeToolStripMenuItem.Name = "stereoScopeToolStripMenuItem";
			this.stereoScopeToolStripMenuItem.Size = new System.Drawing.Size(152, 22);
			this.stereoScopeToolStripMenuItem.Text = "Stereo Scope";
			this.stereoScopeToolStripMenuItem.Click += new System.EventHandler(this.stereoScopeToolStripMenuItem_Click);
			// 
			// parallelledToolStripMenuItem
			// 
			this.parallelledToolStripMenuItem.Name = "parallelledToolStripMenuItem";
			this.parallelledToolStripMenuItem.Size = new System.Drawing.Size(152, 22);
			this.parallelledToolStripMenuItem.Text = "Parallelled";
			this.parallelledToolStripMenuItem.Click += new System.EventHandler(this.parallelledToolStripMenuItem_Click);
			// 
			// onlyLeftToolStripMenuItem
			// 
			this.onlyLeftToolStripMenuItem.Name = "onlyLeftToolStripMenuItem";
			this.onlyLeftToolStripMenuItem.Size = new System.Drawing.Size(152, 22);
			this.onlyLeftToolStripMenuItem.Text = "Only Left";
			this.onlyLeftToolStripMenuItem.Click += new System.EventHandler(this.onlyLeftToolStripMenuItem_Click);
			// 
			// onlyRightToolStripMenuItem
			// 
			this.onlyRightToolStripMenuItem.Name = "onlyRightToolStripMenuItem";
			this.onlyRightToolStripMenuItem.Size = new System.Drawing.Size(152, 22);
			this.onlyRightToolStripMenuItem.Text = "Only Right";
			this.onlyRightToolStripMenuItem.Click += new System.EventHandler(this.onlyRightToolStripMenuItem_Click);
			// 
			// toolStripSplitButton左右
			// 
			this.toolStripSplitButton左右.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
			this.toolStripSplitButton左右.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
									this.モード1ToolStripMenuItem,
									this.モード2ToolStripMenuItem});
			this.toolStripSplitButton左右.Image = ((System.Drawing.Image)(resources.GetObject("toolStripSplitButton左右.Image")));
			this.toolStripSplitButton左右.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.toolStripSplitButton左右.Name = "toolStripSplitButton左右";
			this.toolStripSplitButton左右.Size = new System.Drawing.Size(47, 20);
			this.toolStripSplitButton左右.Text = "左右";
			this.toolStripSplitButton左右.Click += new System.EventHandler(this.toolStripSplitButton左右_Click);
			// 
			// モード1ToolStripMenuItem
			// 
			this.モード1ToolStripMenuItem.Name = "モード1ToolStripMenuItem";
			this.モード1ToolStripMenuItem.Size = new System.Drawing.Size(112, 22);
			this.モード1ToolStripMenuItem.Text = "L -> R";
			this.モード1ToolStripMenuItem.Click += new System.EventHandler(this.モード1ToolStripMenuItem_Click);
			// 
			// モード2ToolStripMenuItem
			// 
			this.モード2ToolStripMenuItem.Name = "モード2ToolStripMenuItem";
			this.モード2ToolStripMenuItem.Size = new System.Drawing.Size(112, 22);
			this.モード2ToolStripMenuItem.Text = "R -> L";
			this.モード2ToolStripMenuItem.Click += new System.EventHandler(this.モード2ToolStripMenuItem_Click);
			// 
			// panelPhotos
			// 
			this.panelPhotos.AutoScroll = true;
			this.panelPhotos.Controls.Add(this.mpoBox);
			this.panelPhotos.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panelPhotos.Location = new System.Drawing.Point(0, 0);
			this.panelPhotos.Name = "panelPhotos";
			this.panelPhotos.Size = new System.Drawing.Size(527, 229);
			this.panelPhotos.TabIndex = 1;
			this.panelPhotos.Scroll += new System.Windows.Forms.ScrollEventHandler(this.panelPhotos_Scroll);
			// 
			// mpoBox
			// 
			this.mpoBox.AutoScroll = true;
			this.mpoBox.BackColor = System.Drawing.SystemColors.ActiveCaptionText;
			this.mpoBox.Dock = System.Windows.Forms.DockStyle.Fill;
			this.mpoBox.IsDrawable = true;
			this.mpoBox.Location = new System.Drawing.Point(0, 0);
			this.mpoBox.LrMode = mpoView.MPObox.左右モード.正方向;
			this.mpoBox.MPOpath = null;
			this.mpoBox.Name = "mpoBox";
			this.mpoBox.Parallax = null;
			this.mpoBox.Size = new System.Drawing.Size(527, 229);
			this.mpoBox.SplitMode = mpoView.MPObox.スプリットモード.StereoScope;
			this.mpoBox.TabIndex = 2;
			// 
			// contextMenuStrip
			// 
			this.contextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
									this.saveImageAsToolStripMenuItem,
									this.saveAsToolStripMenuItemSaveAs});
			this.contextMenuStrip.Name = "contextMenuStrip";
			this.contextMenuStrip.Size = new System.Drawing.Size(68, 48);
			this.contextMenuStrip.Opened += new System.EventHandler(this.contextMenuStrip_Opened);
			// 
			// saveImageAsToolStripMenuItem
			// 
			this.saveImageAsToolStripMenuItem.Name = "saveImageAsToolStripMenuItem";
			this.saveImageAsToolStripMenuItem.Size = new System.Drawing.Size(67, 22);
			// 
			// saveAsToolStripMenuItemSaveAs
			// 
			this.saveAsToolStripMenuItemSaveAs.Name = "saveAsToolStripMenuItemSaveAs";
			this.saveAsToolStripMenuItemSaveAs.Size = new System.Drawing.Size(67, 22);
			// 
			// saveFileDialogPNG
			// 
			this.saveFileDialogPNG.DefaultExt = "jpg";
			this.saveFileDialogPNG.Filter = "PNG Image|*.png|JPEG Image|*.jpg;*.jpeg|All Files|*.*";
			this.saveFileDialogPNG.Title = "Save Separated As";
			// 
			// saveFileDialogImage
			// 
			this.saveFileDialogImage.DefaultExt = "jpg";
			this.saveFileDialogImage.Filter = "JPEG Image|*.jpg;*.jpeg|PNG|*.png|BMP|*.bmp|TIFF|*.tif;*.tiff|All Files|*.*";
			this.saveFileDialogImage.Title = "Save Image As";
			// 
			// toolStripContainer
			// 
			// 
			// toolStripContainer.BottomToolStripPanel
			// 
			this.toolStripContainer.BottomToolStripPanel.Controls.Add(this.statusStrip);
			// 
			// toolStripContainer.ContentPanel
			// 
			this.toolStripContainer.ContentPanel.Controls.Add(this.panelPhotos);
			this.toolStripContainer.ContentPanel.Size = new System.Drawing.Size(527, 229);
			this.toolStripContainer.Dock = System.Windows.Forms.DockStyle.Fill;
			this.toolStripContainer.Location = new System.Drawing.Point(0, 0);
			this.toolStripContainer.Name = "toolStripContainer";
			this.toolStripContainer.Size = new System.Drawing.Size(527, 276);
			this.toolStripContainer.TabIndex = 2;
			this.toolStripContainer.Text = "toolStripContainer1";
			// 
			// toolStripContainer.TopToolStripPanel
			// 
			this.toolStripContainer.TopToolStripPanel.Controls.Add(this.toolStrip);
			// 
			// toolStrip
			// 
			this.toolStrip.Dock = System.Windows.Forms.DockStyle.None;
			this.toolStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
			this.toolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
									this.toolStripButton開く,
									this.toolStripButton保存,
									this.toolStripSeparator1,
									this.toolStripButton前画像,
									this.toolStripTextBoxファイル数,
									this.toolStripButton次画像,
									this.toolStripSeparator3,
									this.toolStripButtonZoomIn,
									this.toolStripButtonZoomOut,
									this.toolStripButtonZoomDisable,
									this.toolStripSeparator4,
									this.toolStripButtonParallaxLeft,
									this.toolStripButtonParallaxRight,
									this.toolStripSeparator2,
									this.toolStripButtonフルスクリーン,
									this.toolStripButtonHelp});
			this.toolStrip.Location = new System.Drawing.Point(3, 0);
			this.toolStrip.Name = "toolStrip";
			this.toolStrip.Size = new System.Drawing.Size(423, 25);
			this.toolStrip.TabIndex = 0;
			// 
			// toolStripButton開く
			// 
			this.toolStripButton開く.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.toolStripButton開く.Image = global::mpoView.Properties.Resources.folder;
			this.toolStripButton開く.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.toolStripButton開く.Name = "toolStripButton開く";
			this.toolStripButton開く.Size = new System.Drawing.Size(23, 22);
			this.toolStripButton開く.Text = "Open File...";
			this.toolStripButton開く.Click += new System.EventHandler(this.toolStripButton開く_Click);
			// 
			// toolStripButton保存
			// 
			this.toolStripButton保存.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.toolStripButton保存.Image = global::mpoView.Properties.Resources.Save;
			this.toolStripButton保存.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.toolStripButton保存.Name = "toolStripButton保存";
			this.toolStripButton保存.Size = new System.Drawing.Size(23, 22);
			this.toolStripButton保存.Text = "Save As";
			this.toolStripButton保存.Click += new System.EventHandler(this.toolStripButton保存_Click);
			// 
			// toolStripSeparator1
			// 
			this.toolStripSeparator1.Margin = new System.Windows.Forms.Padding(5, 0, 5, 0);
			this.toolStripSeparator1.Name = "toolStripSeparator1";
			this.toolStripSeparator1.Size = new System.Drawing.Size(6, 25);
			// 
			// toolStripButton前画像
			// 
			this.toolStripButton前画像.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.toolStripButton前画像.Image = global::mpoView.Properties.Resources.Playback;
			this.toolStripButton前画像.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.toolStripButton前画像.Name = "toolStripButton前画像";
			this.toolStripButton前画像.Size = new System.Drawing.Size(23, 22);
			this.toolStripButton前画像.Text = "Prev";
			this.toolStripButton前画像.Click += new System.EventHandler(this.toolStripButton前画像_Click);
			// 
			// toolStripTextBoxファイル数
			// 
			this.toolStripTextBoxファイル数.AcceptsReturn = true;
			this.toolStripTextBoxファイル数.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.toolStripTextBoxファイル数.Name = "toolStripTextBoxファイル数";
			this.toolStripTextBoxファイル数.Size = new System.Drawing.Size(80, 25);
			this.toolStripTextBoxファイル数.TextBoxTextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			this.toolStripTextBoxファイル数.Enter += new System.EventHandler(this.toolStripTextBoxファイル数_Enter);
			this.toolStripTextBoxファイル数.Leave += new System.EventHandler(this.toolStripTextBoxファイル数_Leave);
			this.toolStripTextBoxファイル数.KeyDown += new System.Windows.Forms.KeyEventHandler(this.toolStripTextBoxファイル数_KeyDown);
			this.toolStripTextBoxファイル数.Validating += new System.ComponentModel.CancelEventHandler(this.toolStripTextBoxファイル数_Validating);
			this.toolStripTextBoxファイル数.Validated += new System.EventHandler(this.toolStripTextBoxファイル数_Validated);
			// 
			// toolStripButton次画像
			// 
			this.toolStripButton次画像.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.toolStripButton次画像.Image = global::mpoView.Properties.Resources.Play;
			this.toolStripButton次画像.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.toolStripButton次画像.Name = "toolStripButton次画像";
			this.toolStripButton次画像.Size = new System.Drawing.Size(23, 22);
			this.toolStripButton次画像.Text = "Next";
			this.toolStripButton次画像.Click += new System.EventHandler(this.toolStripButton次画像_Click);
			// 
			// toolStripSeparator3
			// 
			this.toolStripSeparator3.Margin = new System.Windows.Forms.Padding(5, 0, 5, 0);
			this.toolStripSeparator3.Name = "toolStripSeparator3";
			this.toolStripSeparator3.Size = new System.Drawing.Size(6, 25);
			// 
			// toolStripButtonZoomIn
			// 
			this.toolStripButtonZoomIn.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.toolStripButtonZoomIn.Image = global::mpoView.Properties.Resources.ZoomIn;
			this.toolStripButtonZoomIn.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.toolStripButtonZoomIn.Name = "toolStripButtonZoomIn";
			this.toolStripButtonZoomIn.Size = new System.Drawing.Size(23, 22);
			this.toolStripButtonZoomIn.Text = "Zoom In";
			this.toolStripButtonZoomIn.Click += new System.EventHandler(this.toolStripButtonZoomUp_Click);
			// 
			// toolStripButtonZoomOut
			// 
			this.toolStripButtonZoomOut.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.toolStripButtonZoomOut.Image = global::mpoView.Properties.Resources.ZoomOut;
			this.toolStripButtonZoomOut.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.toolStripButtonZoomOut.Name = "toolStripButtonZoomOut";
			this.toolStripButtonZoomOut.Size = new System.Drawing.Size(23, 22);
			this.toolStripButtonZoomOut.Text = "Zoom Out";
			this.toolStripButtonZoomOut.Click += new System.EventHandler(this.toolStripButtonZoomOut_Click);
			// 
			// toolStripButtonZoomDisable
			// 
			this.toolStripButtonZoomDisable.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.toolStripButtonZoomDisable.Image = global::mpoView.Properties.Resources.ZoomDisable;
			this.toolStripButtonZoomDisable.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.toolStripButtonZoomDisable.Name = "toolStripButtonZoomDisable";
			this.toolStripButtonZoomDisable.Size = new System.Drawing.Size(23, 22);
			this.toolStripButtonZoomDisable.Text = "Full Scale";
			this.toolStripButtonZoomDisable.Click += new System.EventHandler(this.toolStripButtonZoomDisable_Click);
			// 
			// toolStripSeparator4
			// 
			this.toolStripSeparator4.Name = "toolStripSeparator4";
			this.toolStripSeparator4.Size = new System.Drawing.Size(6, 25);
			// 
			// toolStripButtonParallaxLeft
			// 
			this.toolStripButtonParallaxLeft.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.toolStripButtonParallaxLeft.Image = global::mpoView.Properties.Resources.LeftEye;
			this.toolStripButtonParallaxLeft.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.toolStripButtonParallaxLeft.Name = "toolStripButtonParallaxLeft";
			this.toolStripButtonParallaxLeft.Size = new System.Drawing.Size(23, 22);
			this.toolStripButtonParallaxLeft.Text = "Shift Parallax Left";
			this.toolStripButtonParallaxLeft.Click += new System.EventHandler(this.toolStripButtonParallaxLeft_Click);
			// 
			// toolStripButtonParallaxRight
			// 
			this.toolStripButtonParallaxRight.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.toolStripButtonParallaxRight.Image = global::mpoView.Properties.Resources.RightEye;
			this.toolStripButtonParallaxRight.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.toolStripButtonParallaxRight.Name = "toolStripButtonParallaxRight";
			this.toolStripButtonParallaxRight.Size = new System.Drawing.Size(23, 22);
			this.toolStripButtonParallaxRight.Text = "Shift Parallax Right";
			this.toolStripButtonParallaxRight.Click += new System.EventHandler(this.toolStripButtonParallaxRight_Click);
			// 
			// toolStripSeparator2
			// 
			this.toolStripSeparator2.Margin = new System.Windows.Forms.Padding(5, 0, 5, 0);
			this.toolStripSeparator2.Name = "toolStripSeparator2";
			this.toolStripSeparator2.Size = new System.Drawing.Size(6, 25);
			// 
			// toolStripButtonフルスクリーン
			// 
			this.toolStripButtonフルスクリーン.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.toolStripButtonフルスクリーン.Image = global::mpoView.Properties.Resources.Expand;
			this.toolStripButtonフルスクリーン.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.toolStripButtonフルスクリーン.Name = "toolStripButtonフルスクリーン";
			this.toolStripButtonフルスクリーン.Size = new System.Drawing.Size(23, 22);
			this.toolStripButtonフルスクリーン.Text = "Toggle full and window";
			this.toolStripButtonフルスクリーン.Click += new System.EventHandler(this.toolStripButtonフルスクリーン_Click);
			// 
			// toolStripButtonHelp
			// 
			this.toolStripButtonHelp.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.toolStripButtonHelp.Image = global::mpoView.Properties.Resources.help;
			this.toolStripButtonHelp.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.toolStripButtonHelp.Name = "toolStripButtonHelp";
			this.toolStripButtonHelp.Size = new System.Drawing.Size(23, 22);
			this.toolStripButtonHelp.Text = "About...";
			this.toolStripButtonHelp.Click += new System.EventHandler(this.toolStripButtonHelp_Click);
			// 
			// toolStripButtonAbout
			// 
			this.toolStripButtonAbout.Name = "toolStripButtonAbout";
			this.toolStripButtonAbout.Size = new System.Drawing.Size(23, 23);
			// 
			// openFileDialogMPO
			// 
			this.openFileDialogMPO.DefaultExt = "mpo";
			this.openFileDialogMPO.FileName = "openFileDialogMPO";
			this.openFileDialogMPO.Filter = "MPO File|*.mpo|Any Files|*.*";
			// 
			// FormPhotoView
			// 
			this.AllowDrop = true;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(527, 276);
			this.Controls.Add(this.toolStripContainer);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.KeyPreview = true;
			this.Name = "FormPhotoView";
			this.Text = "MuPPon";
			this.Activated += new System.EventHandler(this.FormPhotoView_Activated);
			this.Deactivate += new System.EventHandler(this.FormPhotoView_Deactivate);
			this.Load += new System.EventHandler(this.FormPhotoView_Load);
			this.LocationChanged += new System.EventHandler(this.FormPhotoView_LocationChanged);
			this.DragDrop += new System.Windows.Forms.DragEventHandler(this.FormPhotoView_DragDrop);
			this.DragEnter += new System.Windows.Forms.DragEventHandler(this.FormPhotoView_DragEnter);
			this.DragLeave += new System.EventHandler(this.FormPhotoView_DragLeave);
			this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.FormPhotoView_KeyDown);
			this.PreviewKeyDown += new System.Windows.Forms.PreviewKeyDownEventHandler(this.FormPhotoView_PreviewKeyDown);
			this.statusStrip.ResumeLayout(false);
			this.statusStrip.PerformLayout();
			this.panelPhotos.ResumeLayout(false);
			this.contextMenuStrip.ResumeLayout(false);
			this.toolStripContainer.BottomToolStripPanel.ResumeLayout(false);
			this.toolStripContainer.BottomToolStripPanel.PerformLayout();
			this.toolStripContainer.ContentPanel.ResumeLayout(false);
			this.toolStripContainer.TopToolStripPanel.ResumeLayout(false);
			this.toolStripContainer.TopToolStripPanel.PerformLayout();
			this.toolStripContainer.ResumeLayout(false);
			this.toolStripContainer.PerformLayout();
			this.toolStrip.ResumeLayout(false);
			this.toolStrip.PerformLayout();
			this.ResumeLayout(false);
		}
		#endregion

		private System.Windows.Forms.StatusStrip statusStrip;
		private System.Windows.Forms.Panel panelPhotos;
		private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabel画像サイズ;
		private System.Windows.Forms.ToolStripSplitButton toolStripSplitButtonスプリット;
		private System.Windows.Forms.ToolStripMenuItem lineByLineToolStripMenuItem;
		private System.Windows.Forms.ContextMenuStrip contextMenuStrip;
		private System.Windows.Forms.ToolStripMenuItem saveAsToolStripMenuItemSaveAs;
		private System.Windows.Forms.SaveFileDialog saveFileDialogPNG;
		private System.Windows.Forms.ToolStripMenuItem saveImageAsToolStripMenuItem;
		private System.Windows.Forms.SaveFileDialog saveFileDialogImage;
		private System.Windows.Forms.ToolStripSplitButton toolStripSplitButton左右;
		private System.Windows.Forms.ToolStripMenuItem モード1ToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem モード2ToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem stereoScopeToolStripMenuItem;
		private System.Windows.Forms.ToolStripContainer toolStripContainer;
		private System.Windows.Forms.ToolStrip toolStrip;
		private System.Windows.Forms.ToolStripButton toolStripButton開く;
		private System.Windows.Forms.ToolStripButton toolStripButton保存;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
		private System.Windows.Forms.ToolStripButton toolStripButton前画像;
		private System.Windows.Forms.ToolStripTextBox toolStripTextBoxファイル数;
		private System.Windows.Forms.ToolStripButton toolStripButton次画像;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
		private System.Windows.Forms.ToolStripButton toolStripButtonフルスクリーン;
		private System.Windows.Forms.OpenFileDialog openFileDialogMPO;
		private mpoView.MPObox mpoBox;
		private System.Windows.Forms.ToolStripButton toolStripButtonAbout;
		private System.Windows.Forms.ToolStripButton toolStripButtonHelp;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
		private System.Windows.Forms.ToolStripButton toolStripButtonZoomIn;
		private System.Windows.Forms.ToolStripButton toolStripButtonZoomOut;
		private System.Windows.Forms.ToolStripButton toolStripButtonZoomDisable;
		private System.Windows.Forms.ToolStripMenuItem onlyLeftToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem onlyRightToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem sideBySideToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem parallelledToolStripMenuItem;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator4;
		private System.Windows.Forms.ToolStripButton toolStripButtonParallaxLeft;
		private System.Windows.Forms.ToolStripButton toolStripButtonParallaxRight;

		//関連付けパス
		public static readonly string REGKEY = @"Software\Zalmeto Factory Co.\MuPPon";
		public static readonly string REGVAL = "NoAssociateExt";

		//Windows プロセス メッセージ取得用
		private const int WM_CLOSE = 0x0010;
		
		//同一ディレクトリ内のファイル検索用
		private string			sourcePath;
		private string[]		filesInSourceDir;
		private int			IndexFilesInSourceDir;

		//終了時のクリーンアップ用
		private bool			isClosing;
		private Thread			threadLoadImage;
		
		//ウィンドウリサイズ用
		private Size			sizeCtrlOuter;

		//範囲選択時の開始位置と終了位置を保持しておく
		private bool			isSelecting;
		private Point[]			ptSelection;

		override protected void WndProc ( ref Message m )
		{
			switch ( m.Msg ) {
				case WM_CLOSE:
					isClosing = true;
					timerResize.Stop();
					eventLoadImage.Set();
					threadLoadImage.Join();
					//終了時に入力パラメータ保存
					Properties.Settings.Default.Save();
					break;
			}	
			//Windows プロセスを既定の実行に戻す
			base.WndProc ( ref m );
		}

		private void mpoBox_ClientSizeChanged(object sender, EventArgs e)
		{
			//タイマーリセット
			timerResize.Stop();
			timerResize.AutoReset = false;
			timerResize.Interval = WindowState == FormWindowState.Maximized
				? 10 : 200;
			timerResize.Start();
		}

		private void OnTimerResizeElapsed(object sender, ElapsedEventArgs e)
		{
			//timer.Elapsedはメインスレッドのコンテキストで参照できない．
			this.Invoke(new MethodInvoker(() => {
				//pictureboxに回路モードを伝える．
				//現在のpicbox幅が終端位置になる．
				mpoBox.Notify(MPObox.通知.ウィンドウ移動);
				//スクロールバーを表示して，imageboxが縦にリサイズされたなーする．
				updateImageStatus();
			}));
		}

		private void clearFiles()
		{
			sourcePath = null;
			filesInSourceDir = new string[0];
			IndexFilesInSourceDir = 0;
		}
		
		private void setCurrentFileThread()
		{
			while (eventLoadImage.WaitOne()) {
				if (isClosing)
					return;
				
				//最終画像だけ処理
				string path = null;
				while (queueLoadImage.Count > 0) {
					path = (string)queueLoadImage.Dequeue();
				}
				if (path == null)
					continue;
				
				mpoBox.MPOpath = path;
			}
		}
		
		private void setCurrentFile(string path)
		{
			Cursor = Cursors.WaitCursor;
			mpoBox.IsDrawable = false;
			ptScroll = Point.Empty;
			clearSelection();
			
			path = Path.GetFullPath(path);
			filesInSourceDir = Directory.GetFiles(Path.GetDirectoryName(path), "*.mpo");
			Array.Sort(filesInSourceDir);
			IndexFilesInSourceDir = Array.IndexOf(filesInSourceDir, path);
			sourcePath = path;
			queueLoadImage.Enqueue(path);
			eventLoadImage.Set();
		}
		
		private void updateImageStatus()
		{
			if (mpoBox.MPOpath == null) {
				Text = Properties.Resources.アプリケーション名;
				toolStripStatusLabel画像サイズ.Text = string.Empty;
				toolStripTextBoxファイル数.Text = string.Empty;
				return;
			}
			
			StringBuilder strb = new StringBuilder();
			Size rect = mpoBox.ImageSize;
			strb.Append(rect.Width);
			strb.Append(" x ");
			strb.Append(rect.Height);
			
			int[] aParallax = mpoBox.Parallax;
			if (aParallax != null) {
				strb.Append(" [parallax=");
				strb.Append(aParallax[0] / 100);
				strb.Append(" ");
				strb.Append(mpoBox.CameraType.ToString());
				strb.Append("] ");
			}
			
			Size rectView = mpoBox.ViewSize;
			if (!rect.Equals(rectView)) {
				strb.Append("(");
				strb.Append(rectView.Width);
				strb.Append(" x ");
				strb.Append(rectView.Height);
				strb.Append(")");
			}

			toolStripStatusLabel画像サイズ.Text = strb.ToString();
			Text = Properties.Resources.アプリケーション名 + " - " + mpoBox.MPOpath;
		}
		
		private MPObox.スプリットモード getCurrentSplitMode()
		{
			string text = toolStripSplitButtonスプリット.Text;
			if (text.Equals(lineByLineToolStripMenuItem.Text))
		                return MPObox.スプリットモード.LineByLine;
		        if (text.Equals(stereoScopeToolStripMenuItem.Text))
		                return MPObox.スプリットモード.StereoScope;
		        if (text.Equals(parallelledToolStripMenuItem.Text))
		                return MPObox.スプリットモード.Parallelled;
		        if (text.Equals(sideBySideToolStripMenuItem.Text))
		                return MPObox.スプリットモード.SideBySide;
		        if (text.Equals(onlyLeftToolStripMenuItem.Text))
		                return MPObox.スプリットモード.Lonly;
		        if (text.Equals(onlyRightToolStripMenuItem.Text))
		                return MPObox.スプリットモード.Ronly;
		        return MPObox.スプリットモード.Unknown;
		}
		
		private void setCurrentSplitMode(MPObox.スプリットモード mode)
		{
			switch (mode) {
				case MPObox.スプリットモード.Parallelled:
					parallelledToolStripMenuItem_Click(null, null);
					break;
				case MPObox.スプリットモード.StereoScope:
					stereoScopeToolStripMenuItem_Click(null, null);
					break;
				case MPObox.スプリットモード.SideBySide:
					sideBySideToolStripMenuItem_Click(null, null);
					break;
				case MPObox.スプリットモード.LineByLine:
					lineByLineToolStripMenuItem_Click(null, null);
					break;
				case MPObox.スプリットモード.Lonly:
					onlyLeftToolStripMenuItem_Click(null, null);
					break;
				case MPObox.スプリットモード.Ronly:
					onlyRightToolStripMenuItem_Click(null, null);
					break;
				default:
					lineByLineToolStripMenuItem_Click(null, null);
					break;
			}
		}
		
		private void lineByLineToolStripMenuItem_Click(object sender, EventArgs e)
		{
			toolStripSplitButtonスプリット.Text = lineByLineToolStripMenuItem.Text;
			mpoBox.SplitMode = MPObox.スプリットモード.LineByLine;
			Properties.Settings.Default.splitMode = (int)mpoBox.SplitMode;
			updateImageStatus();
			clearSelection();
		}
		
		private void sideBySideToolStripMenuItem_Click(object sender, EventArgs e)
		{
			toolStripSplitButtonスプリット.Text = sideBySideToolStripMenuItem.Text;
			mpoBox.SplitMode = MPObox.スプリットモード.SideBySide;
			Properties.Settings.Default.splitMode = (int)mpoBox.SplitMode;
			updateImageStatus();
			clearSelection();
		}
		
		private void stereoScopeToolStripMenuItem_Click(object sender, EventArgs e)
		{
			toolStripSplitButtonスプリット.Text = stereoScopeToolStripMenuItem.Text;
			mpoBox.SplitMode = MPObox.スプリットモード.StereoScope;
			Properties.Settings.Default.splitMode = (int)mpoBox.SplitMode;
			updateImageStatus();
			clearSelection();
		}
		
		private void parallelledToolStripMenuItem_Click(object sender, EventArgs e)
		{
			toolStripSplitButtonスプリット.Text = parallelledToolStripMenuItem.Text;
			mpoBox.SplitMode = MPObox.スプリットモード.Parallelled;
			Properties.Settings.Default.splitMode = (int)mpoBox.SplitMode;
			updateImageStatus();
			clearSelection();
		}
		
		private void onlyLeftToolStripMenuItem_Click(object sender, EventArgs e)
		{
			toolStripSplitButtonスプリット.Text = onlyLeftToolStripMenuItem.Text;
			mpoBox.SplitMode = MPObox.スプリットモード.Lonly;
			Properties.Settings.Default.splitMode = (int)mpoBox.SplitMode;
			updateImageStatus();
			clearSelection();
		}
		
		private void onlyRightToolStripMenuItem_Click(object sender, EventArgs e)
		{
			toolStripSplitButtonスプリット.Text = onlyRightToolStripMenuItem.Text;
			mpoBox.SplitMode = MPObox.スプリットモード.Ronly;
			Properties.Settings.Default.splitMode = (int)mpoBox.SplitMode;
			updateImageStatus();
			clearSelection();
		}
		
		private void toolStripSplitButtonスプリット_Click(object sender, EventArgs e)
		{
			toolStripSplitButtonスプリット.ShowDropDown();
		}
		
		private MPObox.左右モード getCurrentDirectionMode()
		{
			string text = toolStripSplitButton左右.Text;
			
			if (!text.EndsWith(モード2ToolStripMenuItem.Text))
		                return MPObox.左右モード.正方向;
		        else
		        	return MPObox.左右モード.逆方向;
		}
		
		private void setCurrentDirectionMode(MPObox.左右モード mode)
		{
			switch (mode) {
				case MPObox.左右モード.逆方向:
					モード2ToolStripMenuItem_Click(null, null);
					break;
				case MPObox.左右モード.正方向:
				default:
					モード1ToolStripMenuItem_Click(null, null);
					break;
			}
		}
		
		private void モード1ToolStripMenuItem_Click(object sender, EventArgs e)
		{
			toolStripSplitButton左右.Text = Properties.Resources.画像左右 + モード1ToolStripMenuItem.Text;
			mpoBox.LrMode = MPObox.左右モード.正方向;
			Properties.Settings.Default.DirectionMode = (int)mpoBox.LrMode;
		}
		
		private void モード2ToolStripMenuItem_Click(object sender, EventArgs e)
		{
			toolStripSplitButton左右.Text = Properties.Resources.画像左右 + モード2ToolStripMenuItem.Text;
			mpoBox.LrMode = MPObox.左右モード.逆方向;
			Properties.Settings.Default.DirectionMode = (int)mpoBox.LrMode;
		}
		
		private void toolStripSplitButton左右_Click(object sender, EventArgs e)
		{
			toolStripSplitButton左右.ShowDropDown();
		}
		
		private void jumpNextImage()
		{
			if (IndexFilesInSourceDir >= filesInSourceDir.Length - 1)
				return;

			IndexFilesInSourceDir++;
			setCurrentFile(filesInSourceDir[IndexFilesInSourceDir]);
		}

		private void jumpPrevImage()
		{
			if (IndexFilesInSourceDir < 1)
				return;

			IndexFilesInSourceDir--;
			setCurrentFile(filesInSourceDir[IndexFilesInSourceDir]);
		}
		
		private void fullScreen()
		{
			if (isFullScreen())
				return;
				
			if (WindowState == FormWindowState.Maximized)
				WindowState = FormWindowState.Normal;

			FormBorderStyle = FormBorderStyle.None;
			WindowState = FormWindowState.Maximized;

			toolStripContainer.TopToolStripPanelVisible = false;
			toolStripContainer.BottomToolStripPanelVisible = false;
				
			ToolStrip ts;

			ts = (ToolStrip)toolStripContainer.TopToolStripPanel.Controls[0];
			ts.Items.Find("toolStripButtonZoomIn", false)[0].Enabled = false;
			ts.Items.Find("toolStripButtonZoomOut", false)[0].Enabled = false;
			ts.Items.Find("toolStripButtonZoomDisable", false)[0].Enabled = false;
		}
		
		private void windowScreen()
		{
			FormBorderStyle = FormBorderStyle.Sizable;
			WindowState = FormWindowState.Normal;

			toolStripContainer.TopToolStripPanelVisible = true;
			toolStripContainer.BottomToolStripPanelVisible = true;

			ToolStrip ts;

			ts = (ToolStrip)toolStripContainer.TopToolStripPanel.Controls[0];
			ts.Items.Find("toolStripButtonZoomIn", false)[0].Enabled = true;
			ts.Items.Find("toolStripButtonZoomOut", false)[0].Enabled = true;
			ts.Items.Find("toolStripButtonZoomDisable", false)[0].Enabled = true;
		}
		
		public bool isFullScreen()
		{
			return FormBorderStyle == FormBorderStyle.None;
		}

		private void contextMenuStrip_Opened(object sender, EventArgs e)
		{
			bool enabled = sourcePath != null;
			saveImageAsToolStripMenuItem.Enabled = enabled;
			saveAsToolStripMenuItemSaveAs.Enabled = enabled;
		}

		private void FormPhotoView_KeyDown(object sender, KeyEventArgs e)
		{
			switch (e.KeyCode) {
			case Keys.Prior:
				jumpPrevImage();
				break;
			case Keys.Next:
				jumpNextImage();
				break;
			case Keys.Escape:
				if (isFullScreen())
					windowScreen();
				else
					Close();
				break;
			case Keys.Enter:
				if (e.Shift)
					fullScreen();
				break;
			case Keys.Left:
				shiftParallax(-1);
				break;
			case Keys.Right:
				shiftParallax(1);
				break;
			}
		}
		
		private void FormPhotoView_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
		{
			//プレビューモードでも左右キーを認識させる．
			e.IsInputKey |= e.KeyCode == Keys.Left || e.KeyCode == Keys.Right;
		}
		
		private void shiftParallax(int d)
		{
			int[] aParallax = mpoBox.Parallax;
			if (aParallax == null)
				return;
			aParallax[0] += d * 100;
			mpoBox.Parallax = aParallax;
			updateImageStatus();
		}

		private void toolStripButton開く_Click(object sender, EventArgs e)
		{
			openFileDialogMPO.FileName = string.Empty;
			if (openFileDialogMPO.ShowDialog() != DialogResult.OK)
				return;

			setCurrentFile(openFileDialogMPO.FileName);
		}
		
		private void toolStripButton保存_Click(object sender, EventArgs e)
		{
			if (mpoBox.MPOpath == null)
				return;
			
			switch (getCurrentSplitMode()) {
				case MPObox.スプリットモード.LineByLine:
					mpoBox.saveImageLineByLine();
					break;
				case MPObox.スプリットモード.SideBySide:
					mpoBox.saveImageSideBySide();
					break;
				case MPObox.スプリットモード.StereoScope:
					mpoBox.saveImageParallelled();
					break;
				case MPObox.スプリットモード.Parallelled:
					mpoBox.saveImageParallelled();
					break;
				case MPObox.スプリットモード.Lonly:
					mpoBox.saveImageSeparated(0, 1);
					break;
				case MPObox.スプリットモード.Ronly:
					mpoBox.saveImageSeparated(1, 2);
					break;
			}
		}

		private void toolStripButton分割保存_Click(object sender, EventArgs e)
		{
			if (mpoBox.MPOpath == null)
				return;

			mpoBox.saveImageSeparated(0, 2);
		}
		
		private void toolStripButton前画像_Click(object sender, EventArgs e)
		{
			jumpPrevImage();
		}

		private void toolStripButton次画像_Click(object sender, EventArgs e)
		{
			jumpNextImage();
		}

		private void toolStripButtonフルスクリーン_Click(object sender, EventArgs e)
		{
			if (isFullScreen())
				windowScreen();
			else
				fullScreen();
		}

		private void toolStripButtonHelp_Click(object sender, EventArgs e)
		{
			FormDialogAbout frmAbout;

			frmAbout = new FormDialogAbout();
			frmAbout.ShowDialog();
			frmAbout.Dispose();
		}

		private void toolStripTextBoxファイル数_Validating(object sender, System.ComponentModel.CancelEventArgs e)
		{
			//Closeしてるのにコールされるときがある．
			if (isClosing)
				return;
			
			int no;
			try {
				string[] items = toolStripTextBoxファイル数.Text.Split('/');
				no = int.Parse(items[0]);
				if (no <= 0 || no > filesInSourceDir.Length || no - 1 == IndexFilesInSourceDir)
					throw new Exception();
				setCurrentFile(filesInSourceDir[no - 1]);
			}
			catch (Exception) {
				string text = (IndexFilesInSourceDir + 1).ToString() + '/' + filesInSourceDir.Length;
				//表示中の番号のままならフォーカスを離してよい
				e.Cancel = !text.Equals(toolStripTextBoxファイル数.Text);
				toolStripTextBoxファイル数.Text = text;
			}
		}

		private void toolStripTextBoxファイル数_Validated(object sender, EventArgs e)
		{
		}

		private void toolStripTextBoxファイル数_Enter(object sender, EventArgs e)
		{
		}

		private void toolStripTextBoxファイル数_Leave(object sender, EventArgs e)
		{
			//総画像数TextBoxがフォーカスロストした時，
			//総画像数Validatingが不正値でも，Validatedが呼ばれるが，
			//総画像数Validatingが不正時CancelEventArgsを設定した場合，
			//総画像数ValidatedでException.Messageがブランクに設定される．
			//任意のタイミングでValidatingを呼び出し，キャンセルしない．
			toolStripContainer.TopToolStripPanel.Validate();
		}
		
		private void mpoBox_Clicked(object sender, EventArgs e)
		{
			//FullSceen時のみ，表示／非表示のトグル
			if (!isFullScreen())
				return;
			toolStripContainer.TopToolStripPanelVisible = !toolStripContainer.TopToolStripPanelVisible;
			toolStripContainer.BottomToolStripPanelVisible = !toolStripContainer.BottomToolStripPanelVisible;
		}

		private void mpoBox_MouseDown(object sender, MouseEventArgs e)
		{
			if (isFullScreen() || getCurrentSplitMode() != MPObox.スプリットモード.LineByLine)
				return;
			if (e.Button != MouseButtons.Left) {
				clearSelection();
				return;
			}
			isSelecting = true;
			ptSelection = new Point[] {e.Location, e.Location};
		}

		private void mpoBox_MouseMove(object sender, MouseEventArgs e)
		{
			if (!isSelecting || ptSelection == null)
				return;
			ptSelection[1] = e.Location;
		}
		
		private void mpoBox_MouseUp(object sender, MouseEventArgs e)
		{
			if (isFullScreen() || getCurrentSplitMode() != MPObox.スプリットモード.LineByLine
					|| ptSelection == null || e.Button != MouseButtons.Left)
				return;

			ptSelection[1] = e.Location;
			isSelecting = false;
		}

		private void mpoBox_MouseWheel(object sender, MouseEventArgs e)
		{
			if (e.Delta > 0)
				jumpPrevImage();
			else if (e.Delta < 0)
				jumpNextImage();
		}
		
		private void clearSelection()
		{
			ptSelection = null;
			isSelecting = false;
		}

		private void toolStripTextBoxファイル数_KeyDown(object sender, KeyEventArgs e)
		{
			if (mpoBox.MPOpath == null)
				return;
			
			if (e.KeyCode == Keys.Enter) {
				toolStripContainer.TopToolStripPanel.Validate();
			}
		}
		
		private void toolStripButtonZoomUp_Click(object sender, EventArgs e)
		{
			if (mpoBox.MPOpath == null)
				return;
			
			float ratio = (float)mpoBox.ViewSize.Width / mpoBox.ImageSize.Width;
			if (mpoBox.SplitMode == MPObox.スプリットモード.Parallelled)
				ratio *= 2;
			
			updateZoom(ratio * 1.1f);
		}

		private void toolStripButtonZoomOut_Click(object sender, EventArgs e)
		{
			if (mpoBox.MPOpath == null)
				return;
			
			float ratio = (float)mpoBox.ViewSize.Width / mpoBox.ImageSize.Width;
			if (mpoBox.SplitMode == MPObox.スプリットモード.Parallelled)
				ratio *= 2;
			
			updateZoom(ratio / 1.1f);
		}
		
		private void toolStripButtonZoomDisable_Click(object sender, EventArgs e)
		{
			if (mpoBox.MPOpath == null)
				return;

			updateZoom(1f);
		}
		
		private void updateZoom(float ratio)
		{
			int w = (int) (mpoBox.ImageSize.Width * ratio);
			int h = (int) (mpoBox.ImageSize.Height * ratio);

			//サイズ変更
			bool isAdjusted;
			Size = fitWindowSize(w, h, out isAdjusted);
			
			//外枠がディスプレイをはみ出してしまう場合は内枠にスクロールバーを付加
			Rectangle rcDisp = Screen.GetBounds(panelPhotos);
			if (!rcDisp.Contains(this.Bounds))
				Location = new Point(rcDisp.X, rcDisp.Y);
			
			if (isAdjusted) {
				mpoBox.Dock = DockStyle.None;
				mpoBox.Size = new Size(w, h);
			} else {
				mpoBox.Dock = DockStyle.Fill;
			}
		}
		
		private Size fitWindowSize(int width, int height, out bool isShrinked)
		{
			//ディスプレイに収まるように調整. 枠サイズはファイル数TextBoxで評価.
			Rectangle rcDisp = Screen.GetBounds(panelPhotos);
			Size szDisp = rcDisp.Size;
			Size sizeWin = new Size(width + sizeCtrlOuter.Width,
						height + sizeCtrlOuter.Height);
			
			//画像が横長(width>height)の場合，横基準でサイズ決定．
			//画像が縦長(height>width)の場合，縦基準でサイズ決定．
			Size sizeCtrl = new Size();
			if (sizeWin.Width > sizeWin.Height) {
				isShrinked = sizeWin.Width > szDisp.Width;
				sizeCtrl.Width = Math.Min(szDisp.Width, sizeWin.Width);
				while (true) {
					sizeCtrl.Height = sizeCtrl.Width * sizeWin.Height / sizeWin.Width;
					if (sizeCtrl.Height <= szDisp.Height) {
						break;
					}
					sizeCtrl.Height = Math.Min(szDisp.Height, sizeWin.Height);
					sizeCtrl.Width = sizeCtrl.Height * sizeWin.Width / sizeWin.Height;
				}
			} else {
				isShrinked = sizeWin.Height > szDisp.Height;
				sizeCtrl.Height = Math.Min(szDisp.Height, sizeWin.Height);
				while (true) {
					sizeCtrl.Width = sizeCtrl.Height * sizeWin.Width / sizeWin.Height;
					if (sizeCtrl.Width <= szDisp.Width) {
						break;
					}
					sizeCtrl.Width = Math.Min(szDisp.Width, sizeWin.Width);
					sizeCtrl.Height = sizeCtrl.Width * sizeWin.Height / sizeWin.Width;
				}
			}
			return sizeCtrl;
		}

		private Size fitWindowSize(int width, int height)
		{
			bool isAdjusted;
			return fitWindowSize(width, height, out isAdjusted);
		}

		private void FormPhotoView_DragDrop(object sender, DragEventArgs e)
		{
			string[] files = (string[])e.Data.GetData(DataFormats.FileDrop, false);
			if (0 < files.Length)
		    		setCurrentFile(files[0]);
		}

		private void FormPhotoView_DragEnter(object sender, DragEventArgs e)
		{
			if (e.Data.GetDataPresent(DataFormats.FileDrop)) {
				string[] files = (string[])e.Data.GetData(DataFormats.FileDrop, false);
				if (files.Length == 1) {
					e.Effect = DragDropEffects.Move;
					return;
				}
			}
			e.Effect = DragDropEffects.None;
		}

		private void FormPhotoView_DragLeave(object sender, EventArgs e)
		{
		}

		private void toolStripButtonParallaxLeft_Click(object sender, EventArgs e)
		{
			shiftParallax(-1);
		}

		private void toolStripButtonParallaxRight_Click(object sender, EventArgs e)
		{
			shiftParallax(1);
		}
	}
}
