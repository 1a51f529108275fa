/*
 * Checks the Exif parser on a JPEG built from MpoFile pieces, following IFD0 to the Exif sub-IFD
 * and its maker note. It also checks how UtilMPO.splitMPOtoJPEG finds the right half when padding
 * precedes it and when the file is cut short.
 */
using System.IO;
using System.Linq;
using System.Text;
using Xunit;

namespace mpoView.Tests
{
	public class ParserExifTests
	{
		[Fact]
		public void JPEGのExifからMakeとメーカーノートと画素数を読む()
		{
			MemoryStream ms = new MemoryStream();
			ms.Write(new byte[] { 0xFF, 0xD8 }, 0, 2);
			byte[] app1 = MpoFile.segment(0xE1, MpoFile.exif(MpoFile.Maker.Nintendo, true));
			ms.Write(app1, 0, app1.Length);
			byte[] body = MpoFile.jpegBody(MpoFile.Left, 120);
			ms.Write(body, 0, body.Length);
			ms.Seek(0, SeekOrigin.Begin);

			ParserExif exif = new ParserExif(ms, ParserExif.解析モード.JPGファイル);
			IfdData[] ifd0 = exif.IFD_APP1.Single();
			Assert.Equal("Nintendo", ifd0.Single(i => i.tag == IfdData.tagId.Maker).paramString);
			IfdData note = ifd0.Single(i => i.tag == IfdData.tagId.SubIFD).subIFD.Single(i => i.tag == IfdData.tagId.MakerNote);
			Assert.Equal("3DS1", Encoding.ASCII.GetString(note.subIFD.Single().paramByte, 0, 4));
			Assert.Equal(new[] { 160, 120 }, exif.ピクセル数);
		}

		[Fact]
		public void MPOの分割は右画像の前の詰め物を飛ばし途中で切れたファイルは残りだけを写す()
		{
			// 右画像のMPエントリが0xFFの後に0xD8でないバイトが続く詰め物を指す
			string path = Path.GetTempFileName();
			// The gap holds 0xFF and 0xD8 but never the pair FF D8, so the splitter must keep
			// scanning to the real start marker.
			MpoFile.Write(path, MpoFile.Maker.None, 120, new byte[] { 0xFF, 0x00, 0xD8, 0x00 });
			byte[] mpo = File.ReadAllBytes(path);
			File.Delete(path);
			MemoryStream l, r;
			UtilMPO.splitMPOtoJPEG(new MemoryStream(mpo), out l, out r);
			byte[] right = r.ToArray();
			// The left stream ends where the gap begins, and the right one starts after the four
			// gap bytes.
			Assert.Equal(mpo.Skip((int)l.Length + 4).ToArray(), right);

			// With the last 100 bytes cut off, the right stream still starts at the same place and
			// holds whatever remains.
			byte[] cut = mpo.Take(mpo.Length - 100).ToArray();
			UtilMPO.splitMPOtoJPEG(new MemoryStream(cut), out l, out r);
			Assert.Equal(cut.Skip(mpo.Length - right.Length).ToArray(), r.ToArray());
		}
	}
}
