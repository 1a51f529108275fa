/*
 * Builds test MPO files byte by byte: each half is a single-colour 160-pixel-wide JPEG with its
 * start marker stripped, optionally preceded by an Exif APP1 holding a Make string and a maker
 * note. The first half also gets an APP2 MPF index listing both halves. All TIFF structures are
 * big-endian except the little-endian IFD inside the second maker's note, and Write places the
 * optional gap bytes before the second half.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Text;

namespace mpoView.Tests
{
	/// <summary>
	/// テスト用のMPOファイル（単色の左右JPEG＋Exif＋MPFインデックス）を作ります。
	/// </summary>
	static class MpoFile
	{
		public enum Maker { None, Nintendo, FUJIFILM }

		public static readonly Color Left = Color.Red, Right = Color.Blue;

		// 左右の単色画像からMPOを書き出す．Nintendoは1枚目，FUJIFILMは2枚目にメーカーノートを付ける．gapは2枚目の前の詰め物
		public static void Write(string path, Maker maker = Maker.None, int rightHeight = 120, byte[] gap = null)
		{
			// With a maker, both halves get Exif, but only one of them carries the maker note.
			byte[] app1L = maker == Maker.None ? new byte[0] : segment(0xE1, exif(maker, maker == Maker.Nintendo));
			byte[] app1R = maker == Maker.None ? new byte[0] : segment(0xE1, exif(maker, maker == Maker.FUJIFILM));
			byte[] bodyL = jpegBody(Left, 120), bodyR = jpegBody(Right, rightHeight);
			// The gap counts toward the second half's size and offset, so the index points at the
			// gap rather than at the second start marker.
			byte[] second = concat(gap ?? new byte[0], new byte[] { 0xFF, 0xD8 }, app1R, bodyR);
			// MPFのTIFFヘッダ位置: SOI + APP1 + APP2マーカ・長さ + "MPF\0"
			int tiff = 2 + app1L.Length + 4 + 4;
			// 82 bytes run from the TIFF header to the end of the MPF data: 8 header + 2 count + 3
			// entries of 12 + 4 next pointer = 50, plus two 16-byte MP entries; firstLength is
			// thus the whole first half, body included.
			int firstLength = tiff + 82 + bodyL.Length;
			// The second offset is measured from the TIFF header, hence firstLength - tiff.
			byte[] first = concat(new byte[] { 0xFF, 0xD8 }, app1L, segment(0xE2, mpf(firstLength, second.Length, firstLength - tiff)), bodyL);
			File.WriteAllBytes(path, concat(first, second));
		}

		// SOIを除いたJPEG本体
		public static byte[] jpegBody(Color color, int height)
		{
			using (Bitmap bmp = new Bitmap(160, height))
			using (MemoryStream ms = new MemoryStream()) {
				using (Graphics g = Graphics.FromImage(bmp))
					g.Clear(color);
				bmp.Save(ms, ImageFormat.Jpeg);
				byte[] b = ms.ToArray();
				// The two leading bytes, the start marker, are dropped so Write can put APP1 right
				// after its own start marker.
				return sub(b, 2, b.Length - 2);
			}
		}

		public static byte[] segment(int marker, byte[] payload)
		{
			// The JPEG length field counts its own two bytes, hence payload length + 2.
			return concat(new byte[] { 0xFF, (byte)marker }, be16(payload.Length + 2), payload);
		}

		// Exif: IFD0(Make, ExifIFD) → ExifIFD(MakerNote)
		public static byte[] exif(Maker maker, bool withNote)
		{
			byte[] note = !withNote ? null : maker == Maker.Nintendo ? nintendoNote() : fujifilmNote();
			byte[] make = Encoding.ASCII.GetBytes(maker.ToString() + "\0\0");
			// Offsets count from the TIFF header: IFD0 ends at 8 + 2 + 2*12 + 4 = 38 where Make
			// starts; its 10 written bytes end at 48 where the Exif IFD starts, and that IFD with
			// one entry takes 2 + 12 + 4, putting the note at 66.
			return concat(Encoding.ASCII.GetBytes("Exif\0\0MM"), be16(42), be32(8),
				be16(2), entry(0x010F, 2, 9, 38), entry(0x8769, 4, 1, 48), be32(0), make,
				be16(note == null ? 0 : 1), note == null ? new byte[0] : entry(0x927C, 7, note.Length, 66), be32(0),
				note ?? new byte[0]);
		}

		// ビッグエンディアンのIFD．オフセットはTIFF先頭から
		static byte[] nintendoNote()
		{
			byte[] data = new byte[44];
			Encoding.ASCII.GetBytes("3DS1").CopyTo(data, 0);
			BitConverter.GetBytes(-2.0f).CopyTo(data, 40);		// 視差 -4%
			// The note's own IFD takes 2 + 12 + 4 = 18 bytes, so its data sits at 66 + 18 from the
			// TIFF header.
			return concat(be16(1), entry(0x1101, 7, data.Length, 66 + 18), be32(0), data);
		}

		// "FUJIFILM" + オフセット12 + リトルエンディアンのIFD．オフセットはメーカーノート先頭から
		static byte[] fujifilmNote()
		{
			// Inside the note, 8 name bytes + 4 offset + 2 count + 2*12 entries + 4 next pointer =
			// 42, where the first value pair starts; the second follows 8 bytes later at 50.
			return concat(Encoding.ASCII.GetBytes("FUJIFILM"), le32(12), le16(2),
				le16(0xB211), le16(10), le32(1), le32(42),
				le16(0xB212), le16(10), le32(1), le32(50), le32(0),
				le32(-300), le32(100), le32(0), le32(1));	// 視差 -3%
		}

		// MPF: 画像数2，MPエントリ2件
		static byte[] mpf(int firstSize, int secondSize, int secondOffset)
		{
			return concat(Encoding.ASCII.GetBytes("MPF\0MM"), be16(42), be32(8),
				be16(3), entry(0xB000, 7, 4, 0x30313030), entry(0xB001, 4, 1, 2), entry(0xB002, 7, 32, 50), be32(0),
				be32(0x20020002), be32(firstSize), be32(0), be32(0),
				be32(0x00020002), be32(secondSize), be32(secondOffset), be32(0));
		}

		static byte[] entry(int tag, int format, int count, int value)
		{
			return concat(be16(tag), be16(format), be32(count), be32(value));
		}

		static byte[] be16(int v) { return new byte[] { (byte)(v >> 8), (byte)v }; }
		static byte[] be32(int v) { return new byte[] { (byte)(v >> 24), (byte)(v >> 16), (byte)(v >> 8), (byte)v }; }
		static byte[] le16(int v) { return new byte[] { (byte)v, (byte)(v >> 8) }; }
		static byte[] le32(int v) { return BitConverter.GetBytes(v); }

		static byte[] sub(byte[] b, int from, int length)
		{
			byte[] r = new byte[length];
			Array.Copy(b, from, r, 0, length);
			return r;
		}

		static byte[] concat(params byte[][] parts)
		{
			MemoryStream ms = new MemoryStream();
			foreach (byte[] p in parts)
				ms.Write(p, 0, p.Length);
			return ms.ToArray();
		}
	}
}
