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
	}
}
