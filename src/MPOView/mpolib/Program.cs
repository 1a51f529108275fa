/*
 * Names the UI thread, turns on visual styles, and runs FormPhotoView as the main window until it
 * closes.
 */
using System;
using System.Windows.Forms;
using System.Threading;

namespace mpoView {
	static class Program {
		/// <summary>
		/// アプリケーションのメイン エントリ ポイントです。
		/// </summary>
		[STAThread]
		static void Main()
		{
			// とりあえずUIスレッドに名前をつけておく
			Thread.CurrentThread.Name = "Main";

			Application.EnableVisualStyles();
			Application.SetCompatibleTextRenderingDefault(false);
			Application.Run( new FormPhotoView() );
		}
	}
}
