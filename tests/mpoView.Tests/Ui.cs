/*
 * Gives xUnit tests a base for driving FormPhotoView on the test thread. Each instance creates its
 * own temp directory and resets the split and direction settings, and Dispose closes every open
 * form and deletes that directory. Static helpers pump messages until a condition holds and use
 * reflection to reach private fields and methods, so they can click items, send keys and open
 * files. Side sorts bitmap pixels by color. Tests run one at a time.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace mpoView.Tests
{
	/// <summary>
	/// フォームを表示し，メッセージを処理しながら操作するテストの土台です。
	/// </summary>
	public class Ui : IDisposable
	{
		/// <summary>
		/// The "N" Guid makes the folder unique to each instance, so the recursive Delete in
		/// Dispose removes only this test's files.
		/// </summary>
		protected readonly string dir = Path.Combine(Path.GetTempPath(), "mpoView.Tests." + Guid.NewGuid().ToString("N"));

		public Ui()
		{
			Directory.CreateDirectory(dir);
			Properties.Settings.Default.splitMode = 0;
			Properties.Settings.Default.DirectionMode = 0;
		}

		public virtual void Dispose()
		{
			// ToArray takes a snapshot, because each Close removes a form from OpenForms while the
			// loop runs.
			foreach (Form f in Application.OpenForms.OfType<Form>().ToArray())
				f.Close();
			Directory.Delete(dir, true);
		}

		// 条件が満たされるまでメッセージを処理する
		public static void WaitFor(Func<bool> cond)
		{
			Stopwatch sw = Stopwatch.StartNew();
			// Polls every 10 ms and pumps messages so the form can progress, throwing
			// TimeoutException after 10 seconds.
			while (!cond()) {
				if (sw.ElapsedMilliseconds > 10000)
					throw new TimeoutException();
				Application.DoEvents();
				Thread.Sleep(10);
			}
		}

		// リサイズタイマーの再描画を待つ
		public static void Settle()
		{
			Stopwatch sw = Stopwatch.StartNew();
			// Pumps messages for about 500 ms rather than sleeping, so timer ticks are still
			// handled.
			WaitFor(() => sw.ElapsedMilliseconds > 500);
		}

		public static T Get<T>(object o, string name)
		{
			return (T)o.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o);
		}

		public static object Call(object o, string name, params object[] args)
		{
			// The overload is chosen from the runtime types of args, so a null argument throws in
			// GetType.
			return o.GetType().GetMethod(name, BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Public, null,
				Array.ConvertAll(args, a => a.GetType()), null).Invoke(o, args);
		}

		public static void Click(FormPhotoView form, string item)
		{
			Get<ToolStripItem>(form, item).PerformClick();
		}

		public static void Key(FormPhotoView form, Keys key)
		{
			Call(form, "FormPhotoView_KeyDown", form, new KeyEventArgs(key));
		}

		public FormPhotoView Show()
		{
			FormPhotoView form = new FormPhotoView();
			form.Show();
			WaitFor(() => form.Visible);
			return form;
		}

		// コマンドライン・開くダイアログ・ドロップと同じくsetCurrentFileで開き，読み込み完了を待つ
		public static void Open(FormPhotoView form, string path)
		{
			MPObox box = Get<MPObox>(form, "mpoBox");
			Call(form, "setCurrentFile", path);
			WaitFor(() => box.IsDrawable);
			Settle();
		}

		internal string Write(string name, MpoFile.Maker maker = MpoFile.Maker.None)
		{
			string path = Path.Combine(dir, name);
			MpoFile.Write(path, maker);
			return path;
		}

		public static string Text(FormPhotoView form, string item)
		{
			return Get<ToolStripItem>(form, item).Text;
		}

		// 画素が左画像（赤）か右画像（青）か背景か
		public static char Side(Bitmap bmp, int x, int y)
		{
			Color c = bmp.GetPixel(x, y);
			// For example, (250,10,20) gives 'L', (30,30,230) gives 'R', and gray gives '-'.
			return c.R > 200 && c.B < 60 ? 'L' : c.B > 200 && c.R < 60 ? 'R' : '-';
		}
	}
}
