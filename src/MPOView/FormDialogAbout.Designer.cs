namespace mpoView
{
	partial class FormDialogAbout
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
			this.labelアプリケーション名 = new System.Windows.Forms.Label();
			this.labelバージョン = new System.Windows.Forms.Label();
			this.buttonOK = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// labelアプリケーション名
			// 
			this.labelアプリケーション名.AutoSize = true;
			this.labelアプリケーション名.Location = new System.Drawing.Point(12, 12);
			this.labelアプリケーション名.Name = "labelアプリケーション名";
			this.labelアプリケーション名.Size = new System.Drawing.Size(41, 12);
			this.labelアプリケーション名.TabIndex = 0;
			// 
			// labelバージョン
			// 
			this.labelバージョン.AutoSize = true;
			this.labelバージョン.Location = new System.Drawing.Point(12, 36);
			this.labelバージョン.Name = "labelバージョン";
			this.labelバージョン.Size = new System.Drawing.Size(41, 12);
			this.labelバージョン.TabIndex = 1;
			// 
			// buttonOK
			// 
			this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.buttonOK.Location = new System.Drawing.Point(137, 64);
			this.buttonOK.Name = "buttonOK";
			this.buttonOK.Size = new System.Drawing.Size(75, 23);
			this.buttonOK.TabIndex = 2;
			this.buttonOK.Text = "OK";
			// 
			// FormDialogAbout
			// 
			this.AcceptButton = this.buttonOK;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(224, 99);
			this.Controls.Add(this.labelアプリケーション名);
			this.Controls.Add(this.labelバージョン);
			this.Controls.Add(this.buttonOK);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FormDialogAbout";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "About";
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion

		private System.Windows.Forms.Label labelアプリケーション名;
		private System.Windows.Forms.Label labelバージョン;
		private System.Windows.Forms.Button buttonOK;
	}
}
