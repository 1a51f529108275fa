/*
 * Shows an About dialog whose two labels take a resource string and the product version.
 */
using System;
using System.Windows.Forms;

namespace mpoView
{
	public partial class FormDialogAbout : Form
	{
		public FormDialogAbout()
		{
			// Creates the labels, so this must run before their Text is set.
			InitializeComponent();
			labelアプリケーション名.Text = Properties.Resources.アプリケーション名;
			labelバージョン.Text = Application.ProductVersion;
		}
	}
}
