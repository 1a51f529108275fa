/*
 * Turns an MPO stream into two JPEG streams, using ParserExif's image offsets and sizes. It lays
 * two equal-size images out as one row-interleaved bitmap, shifted by a parallax, and reads that
 * parallax from maker-specific EXIF tags. A parallax array holds a numerator and a denominator in
 * slots 0 and 1, meaning a percentage of image width, with the source type in slot 4. getParallax
 * produces these arrays, calcInterleavedImageSize scales them to the output size, and
 * makeInterleavedImage draws the result.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Text;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;
using mpoView.Properties;
namespace mpoView
{
    internal class UtilMPO
    {
        /// <summary>
        /// Decides which image lands in slot 0 of makeInterleavedImage's buffers, and so which
        /// image supplies the even output rows.
        /// </summary>
        public enum インタリーブ順
        {
            Lが先,
            Rが先,
        }

        #region MPO
        public static bool isMPO(string path)
        {
            return path.ToLower().EndsWith(".mpo");
        }
        /// <summary>
        /// Fills pos, len and pxsize (width, height) for the first two images and restores the
        /// caller's stream position. Fewer than two images, or an offset outside the stream, throws
        /// IOException.
        /// </summary>
        public static void findMPOborder(Stream src, long[] pos, long[] len, int[] pxsize)
        {
            long bak = src.Position;
            src.Seek(0, SeekOrigin.Begin);
            ParserExif exif = new ParserExif(src);
            exif.ピクセル数.CopyTo(pxsize, 0);

            long[] pos_all = exif.ファイルオフセット,
                   len_all = exif.ファイルサイズ;
            if (pos_all.Length < 2 || len_all.Length < 2)
                throw new IOException();
            if (pos_all[1] < 0 || pos_all[1] >= src.Length || len_all[0] < 0)
                throw new IOException();
            src.Seek(pos_all[1], SeekOrigin.Begin);
            // The MP offset may point a little before the second image's SOI. For example, offset
            // 5000 with SOI 12 bytes later gives pos[1] = 5012 and len[1] shortened by 12.
            long eoi = exif.findSOI();

            // The first image is always taken to start at the beginning of the stream.
            pos[0] = 0;
            pos[1] = pos_all[1] + eoi;
            len[0] = len_all[0];
            len[1] = len_all[1] - eoi;
            if (len[1] < 0)
                throw new IOException();
            src.Seek(bak, SeekOrigin.Begin);
        }
        public static void splitMPOtoJPEG(Stream src, out MemoryStream msL, out MemoryStream msR)
        {
            int width, height;
            splitMPOtoJPEG(src, out msL, out msR, out width, out height);
        }
        /// <summary>
        /// On success both streams are left positioned at their end, so a caller must rewind before
        /// decoding. On any failure, both are closed, set to null and the exception is rethrown.
        /// </summary>
        public static void splitMPOtoJPEG(Stream src, out MemoryStream msL, out MemoryStream msR, out int imgw, out int imgh)
        {
            msL = null;
            msR = null;
            try
            {
                long[] pos = new long[2], len = new long[2];
                int[] pxsize = new int[2];
                findMPOborder(src, pos, len, pxsize);
                imgw = pxsize[0];
                imgh = pxsize[1];

                byte[] b = new byte[0x10000];
                msL = new MemoryStream();
                msR = new MemoryStream();
                MemoryStream[] ms = { msL, msR };
                for (int img = 0; img < 2; img++)
                {
                    src.Seek(pos[img], SeekOrigin.Begin);
                    long r = 0;
                    // Copies in chunks of up to 64 KiB, stopping at the image's length or the end
                    // of the source, whichever comes first.
                    for (long i = src.Position; i < src.Length && i < pos[img] + len[img]; i = src.Position)
                    {
                        int read = src.Read(b, 0, (int)Math.Min(b.Length, len[img] - r));
                        r += read;
                        ms[img].Write(b, 0, read);
                    }
                }
            }
            catch (Exception e)
            {
                if (msL != null)
                {
                    msL.Close();
                    msL = null;
                }
                if (msR != null)
                {
                    msR.Close();
                    msR = null;
                }
                throw e;
            }
        }
        /// <summary>
        /// Returns null when the two images differ in size. Otherwise it returns a width by height
        /// bitmap filled with color, in which consecutive rows alternate between the two images,
        /// each shifted horizontally by the scaled parallax.
        /// </summary>
        public static Bitmap makeInterleavedImage(Image imgL, Image imgR, int width, int height, インタリーブ順 order, int[] parallax, Color color)
        {
            Size isz = imgL.Size;
            if (!isz.Equals(imgR.Size))
                return null;
            Size resizedSize;
            int[] resizedParallax;
            Rectangle dstRect;
            Rectangle drect = calcInterleavedImageSize(isz.Width, isz.Height, width, height, parallax, out resizedSize, out resizedParallax, out dstRect);
            int p = Math.Abs(resizedParallax[0]);

            int[] ix_x = new int[2];
            // A negative parallax reads imgL from column 0 and imgR from column p; a positive one
            // swaps the offsets. Each image is then cropped by the same visible width.
            ix_x[(int)order] = (resizedParallax[0] < 0) ? 0 : p;
            ix_x[(int)order ^ 1] = (resizedParallax[0] < 0) ? p : 0;
            Bitmap[] b = new Bitmap[2] { null, null };
            b[(int)order] = utilForm.stretchImage(imgL, resizedSize.Width, resizedSize.Height, color);
            b[(int)order ^ 1] = utilForm.stretchImage(imgR, resizedSize.Width, resizedSize.Height, color);

            Bitmap result = new Bitmap(width, height, PixelFormat.Format32bppRgb);
            using (Graphics g = Graphics.FromImage(result))
            using (SolidBrush brush = new SolidBrush(color))
            {
                g.FillRectangle(brush, 0, 0, width, height);
                // Even rows come from b[0] and odd rows from b[1], each copied as a one-pixel-high
                // strip from the same row of its stretched source.
                for (int i = 0; i < drect.Height; i++)
                {
                    int d = i & 1;
                    g.DrawImage(b[d], drect.X, drect.Y + i, new Rectangle(ix_x[d], i, drect.Width, 1), GraphicsUnit.Pixel);
                }
            }
            b[0].Dispose();
            b[1].Dispose();
            return result;
        }
        /// <summary>
        /// Returns the rectangle to draw into and outputs the stretched image size and the parallax
        /// in stretched pixels; resizedParallax[1] is always 0. The branch depends on whether the
        /// fitted rectangle from calcResizePicture fills the full target height.
        /// </summary>
        public static Rectangle calcInterleavedImageSize(int srcW, int srcH, int width, int height, int[] parallax, out Size resizedSize, out int[] resizedParallax, out Rectangle dstRect)
        {
            dstRect = utilForm.calcResizePicture(srcW, srcH, width, height);
            int resizedW, resizedH, showX, showY, showW, showH;
            if (dstRect.Height == height)
            {
                // Height-bound case: the visible width shrinks by the shift and is centred
                // horizontally. For example, parallax {-400,100} at a fitted width of 800 gives
                // -400*800/10000 = -32, a visible width of 768 and, in a 1000-wide target, showX =
                // 116.
                int stretchedParallax = (parallax[0] * dstRect.Width) / (parallax[1] * 100);
                resizedW = dstRect.Width;
                resizedH = dstRect.Height;
                showW = dstRect.Width - Math.Abs(stretchedParallax);
                showH = resizedH;
                showX = (width - showW) >> 1;
                showY = 0;
                resizedParallax = new int[2] { stretchedParallax, 0 };
            }
            else
            {
                // Width-bound case: the image is enlarged so that the width left after cropping
                // the shift still equals the fitted width. For example, srcW 640 with {-400,100}
                // gives a = -25, and at width 800 the scaled shift is -20000/615 = -32, so
                // resizedW = 832. Integer division truncates toward zero at each step.
                int a = parallax[0] * srcW / (parallax[1] * 100),
                    stretchedParallax = (a * dstRect.Width) / (srcW - Math.Abs(a));
                resizedW = dstRect.Width + Math.Abs(stretchedParallax);
                resizedH = resizedW * srcH / srcW;
                showW = dstRect.Width;
                showH = resizedH;
                showX = 0;
                showY = (height - showH) >> 1;
                resizedParallax = new int[2] { stretchedParallax, 0 };
            }
            resizedSize = new Size(resizedW, resizedH);
            return new Rectangle(showX, showY, showW, showH);
        }
        /// <summary>
        /// The maker is decided from exifs[0] alone: Nintendo data is read from the first image's
        /// APP1 blocks, anything else from the second image's. The first APP1 block yielding a
        /// result wins, and null means none did.
        /// </summary>
        public static int[] getParallax(ParserExif[] exifs)
        {
            bool isMakerNin = isMakerNintendo(exifs[0]);
            IfdData[][] ifds = exifs[isMakerNin ? 0 : 1].IFD_APP1;
            foreach (var ary in ifds)
            {
                int[] t = isMakerNin ? getNintendoParallax(ary, false) : getFUJIFILMparallax(ary, false);
                if (t != null)
                    return t;
            }
            return null;
        }
        /// <summary>
        /// Only the first Maker tag found decides, and it must equal "Nintendo" exactly.
        /// </summary>
        public static bool isMakerNintendo(ParserExif exif)
        {
            IfdData[][] ifds = exif.IFD_APP1;
            foreach (var ary in ifds)
            {
                foreach (var ifd in ary)
                {
                    if (ifd.tag == IfdData.tagId.Maker)
                        return ifd.paramString.Equals("Nintendo");
                }
            }
            return false;
        }
        public static bool isMakerNoteFUJIFILM(IfdData ifd)
        {
            if (ifd.paramByte.Length < 8)
                return false;
            return (Encoding.ASCII.GetString(ifd.paramByte, 0, 8)).Equals("FUJIFILM");
        }
        /// <summary>
        /// The first SubIFD or MakerNote entry ends the scan of this level by recursing into it, so
        /// entries after it are never examined.
        /// </summary>
        private static int[] getNintendoParallax(IfdData[] ifds, bool isMakerNote)
        {
            foreach (var ifd in ifds)
            {
                switch (ifd.tag)
                {
                    case IfdData.tagId.SubIFD:
                        return getNintendoParallax(ifd.subIFD, isMakerNote);
                    case IfdData.tagId.MakerNote:
                        return getNintendoParallax(ifd.subIFD, true);
                    default:
                        if (isMakerNote && (UInt16)ifd.tag == 0x1101)
                        {
                            try
                            {
                                if ((Encoding.ASCII.GetString(ifd.paramByte, 0, 4)).Equals("3DS1"))
                                {
                                    // Byte 43 minus 0xC0 (with byte wraparound) is the high part
                                    // and byte 42 the low part. For example, 0xC0 and 0x00 give i
                                    // = 0, so 2^(0/128+2) = 4 and the result is {-400, 100, 0, 0,
                                    // NindendoDS}. A payload too short for these reads throws,
                                    // which the empty catch turns into skipping the entry.
                                    byte d1 = ifd.paramByte[43],
                                         d2 = ifd.paramByte[42];
                                    d1 -= 0xc0;
                                    int i = (d1 << 8) + d2;
                                    int par = -(int)Math.Round(Math.Pow(2.0, ((double)i / 128) + 2.0));
                                    return new int[] { 100 * (short)par, 100, 0, 0, (int)ParserExif.視差情報タイプ.NindendoDS };
                                }
                            }
                            catch (Exception)
                            {
                            }
                        }
                        break;
                }
            }
            return null;
        }
        /// <summary>
        /// Returns crop top-left and crop size from a FUJIFILM maker note as {x, y, w, h,
        /// FUJIFILM}, or null if either tag is missing. A MakerNote without the FUJIFILM header
        /// does not end the scan.
        /// </summary>
        private static int[] getFUJIFILMparallax(IfdData[] ifds, bool isMakerNote)
        {
            if (ifds == null)
                return null;
            int[] val = new int[4];
            var flag = new bool[2]{ false, false };
            foreach (var ifd in ifds)
            {
                switch (ifd.tag)
                {
                    case IfdData.tagId.SubIFD:
                        return getFUJIFILMparallax(ifd.subIFD, isMakerNote);
                    case IfdData.tagId.MakerNote:
                        if (isMakerNoteFUJIFILM(ifd))
                            return getFUJIFILMparallax(ifd.subIFD, true);
                        break;
                    default:
                        break;
                }
                // Entries of any other tag, including a non-FUJIFILM MakerNote, still reach this
                // check once inside a maker note.
                if(isMakerNote)
                {
                    switch ((UInt16)ifd.tag)
                    {
                        case 0xb211: //0xb211	45585		FujiCropTopLeft
                            flag[0] = true;
                            val[0] = (int)ifd.paramRational[0, 0];
                            val[1] = (int)ifd.paramRational[0, 1];
                            break;
                        case 0xb212: //0xb212	45586		FujiCropSize
                            flag[1] = true;
                            val[2] = (int)ifd.paramRational[0, 0];
                            val[3] = (int)ifd.paramRational[0, 1];
                            break;
                        default:
                            break;
                    }
                    // This break is outside the switch, so it leaves the foreach as soon as both
                    // tags have been seen.
                    if (flag[0] && flag[1])
                        break;
                }
            }
            int[] r = new int[5];
            for (int i = 0; i < flag.Length; i++)
            {
                if (!flag[i])
                    return null;
                Array.Copy(val, i * 2, r, i * 2, 2);
            }
            r[ParserExif.視差情報タイプ_インデックス] = (int)ParserExif.視差情報タイプ.FUJIFILM;
            return r;
        }
        #endregion
    }
}
