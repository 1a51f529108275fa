/*
 * Walks a JPEG or MPO stream marker by marker, from each start-of-image marker up to
 * start-of-scan. Along the way it collects every APP1 IFD array, the first MP descriptor list
 * found in APP2, and the frame size from SOF headers. In MPO mode, the APP2 descriptors set the
 * image count and offsets, so the outer loop then seeks to and scans each later image. Results are
 * only read back through the array properties after the constructor's analyze call returns.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.IO;
using mpoView.Properties;
namespace mpoView
{
    internal class ParserExif
    {
        /// <summary>
        /// Stored at index 視差情報タイプ_インデックス of the parallax arrays that UtilMPO builds, so callers
        /// can tell which maker's data produced them.
        /// </summary>
        public enum 視差情報タイプ
        {
            NindendoDS,
            FUJIFILM,
        }
        public enum 解析モード
        {
            MPOファイル,
            JPGファイル,
        }
        /// <summary>
        /// Fifth slot of those parallax arrays: the Nintendo and FUJIFILM builders both write the
        /// type here.
        /// </summary>
        public const int 視差情報タイプ_インデックス = 4;

        private Stream ms;
        /// <summary>
        /// Parallel to lstFileSplitter, with one entry per image, filled from the APP2 descriptors
        /// or by the single whole-stream fallback at the end of analyze.
        /// </summary>
        private List<long> lstFilesize = new List<long>();
        public long[] ファイルサイズ { get { return lstFilesize.ToArray(); } }
        private List<long> lstFileSplitter = new List<long>();
        public long[] ファイルオフセット { get { return lstFileSplitter.ToArray(); } }
        private MPdesc[] descMP = null;
        public MPdesc[] MPフォーマット付属情報 { get { return descMP; } }
        private List<IfdData[]> lstIfdAPP1 = new List<IfdData[]>();
        public IfdData[][] IFD_APP1 { get { return lstIfdAPP1.ToArray(); } }
        /// <summary>
        /// Starts at 1 so MPO mode scans at least the first image; the first APP2 descriptor list
        /// raises it.
        /// </summary>
        private int nImages = 1;
        /// <summary>
        /// Every SOF header overwrites these, so with several images the last frame header parsed
        /// wins.
        /// </summary>
        private int width, height;
        public int[] ピクセル数
        {
            get
            {
                int[] ret = new int[2];
                ret[0] = width;
                ret[1] = height;
                return ret;
            }
        }


        /// <summary>
        /// Parsing starts at the stream's current position and runs inside the constructor; an
        /// IOException from a malformed stream escapes from here.
        /// </summary>
        public ParserExif(Stream ms)
        {
            this.ms = ms;
            analyze(解析モード.MPOファイル);
        }
        public ParserExif(Stream ms, 解析モード mode)
        {
            this.ms = ms;
            analyze(mode);
        }
        /// <summary>
        /// Returns how far past the starting position the 0xFF of the first FF D8 pair lies, and
        /// leaves the stream just after the D8. For example, FF D8 at the start returns 0 (i is 1
        /// when D8 arrives). Reaching the end throws.
        /// </summary>
        public long findSOI()
        {
            long i = 0;
            bool flag = false;
            int c;
            while ((c = ms.ReadByte()) != -1)
            {
                if (flag)
                {
                    if (c == 0xd8)
                        return i - 1;
                }
                flag = c == 0xff;
                i++;
            }
            throw new IOException();
        }
        public void analyze(解析モード mode)
        {
            byte[] seg = new byte[2], len = new byte[2];
            // nImages is re-read on every pass, so an APP2 parsed inside image 0 extends this loop
            // to the remaining images.
            for (int par = 0; par < (mode == 解析モード.MPOファイル ? nImages : 1); par++)
            {
                if (par > 0)
                    ms.Seek(lstFileSplitter[par], SeekOrigin.Begin);
                long head = ms.Position;
                // findSOI already leaves the stream past the marker; this seek restates that
                // position from head.
                ms.Seek(head + findSOI() + 2, SeekOrigin.Begin);

                bool flag = false;
                for (long i = ms.Position; i < ms.Length && !flag; i = ms.Position)
                {
                    ms.Read(seg, 0, 2);
                    ms.Read(len, 0, 2);
                    // JPEG lengths are big-endian; the reversal lets BitConverter read them on a
                    // little-endian host. For example, 00 10 becomes 16.
                    Array.Reverse(len);
                    UInt16 len1 = BitConverter.ToUInt16(len, 0);
                    // The length counts its own two bytes, so anything below 2 cannot be valid.
                    if (len1 < 2)
                        throw new IOException();
                    long prev = ms.Position;
                    UInt16 id = (UInt16)((seg[0] << 8) + seg[1]);
                    parseMarker(id, len1);
                    // Skips to the next marker from the saved position, however much parseMarker
                    // consumed; a length of 16 skips 14 payload bytes.
                    ms.Seek(prev + len1 - 2, SeekOrigin.Begin);
                    // Entropy-coded data follows SOS, so marker scanning must stop there; reaching
                    // the end without it throws below.
                    flag = id == 0xffda;
                }
                if (!flag)
                    throw new IOException();
            }
            // A plain JPEG, or an MPO without an MP descriptor, is treated as one image spanning
            // the whole stream.
            if (lstFilesize.Count == 0)
            {
                lstFilesize.Add(ms.Length);
                lstFileSplitter.Add(0);
            }
        }
        private void parseMarker(UInt16 id, UInt16 size)
        {
            switch (id)
            {
                //APP1
                case 0xffe1:
                    {
                        ParserIFD p = new ParserIFD(ms, null);
                        IfdData[] ary = p.parseAPP1();
                        lstIfdAPP1.Add(ary);
                    }
                    break;
                //APP2
                case 0xffe2:
                    {
                        ParserIFD p = new ParserIFD(ms, null);
                        MPdesc[] desc;
                        if ((desc = p.parseAPP2()) != null)
                        {
                            // Only the first MP descriptor list counts; later images' APP2
                            // segments are ignored, and this break leaves the switch.
                            if (descMP != null)
                                break;
                            descMP = desc;
                            nImages = desc.Length;
                            for (int i = 0; i < desc.Length; i++)
                            {
                                MPdesc d = desc[i];
                                lstFilesize.Add(d.データサイズ);
                                lstFileSplitter.Add(d.データオフセット);
                            }
                        }
                    }
                    break;
                case 0xffc0: //baseline
                case 0xffc1: //extended sequential Huffman
                case 0xffc2: //progressive Huffman
                case 0xffc3: //lossless sequential Huffman

                case 0xffc5: //differential sequential Huffman
                case 0xffc6: //differential progressive Huffman
                case 0xffc7: //differential lossless Huffman
                case 0xffc9: //extended sequential arithmetic coding
                case 0xffca: //progressive arithmetic coding
                case 0xffcb: //lossless sequential arithmetic coding
                case 0xffcd: //differential sequential arithmetic coding
                case 0xffce: //differential progressive arithmetic coding
                case 0xffcf: //differential lossless arithmetic coding
                    // Needs 8 bytes: 2 for the length, 1 for precision, 2 for height, 2 for width
                    // and 1 for the component count. Height comes before width, both big-endian.
                    if (size < 8)
                        throw new IOException();
                    byte[] b = new byte[2];
                    ms.ReadByte();  //sample precision
                    ms.Read(b, 0, 2);
                    height = (b[0] << 8) + b[1];
                    ms.Read(b, 0, 2);
                    width = (b[0] << 8) + b[1];
                    break;
                //DHT
                case 0xffc4:
                //DAC
                case 0xffcc:
                //RST0～7
                case 0xffd0:
                case 0xffd1:
                case 0xffd2:
                case 0xffd3:
                case 0xffd4:
                case 0xffd5:
                case 0xffd6:
                case 0xffd7:
                //SOI
                case 0xffd8:
                //EOI
                case 0xffd9:
                //SOS
                case 0xffda:

                default:
                    break;
            }
        }

    }
}
