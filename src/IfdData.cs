/*
 * Holds one decoded IFD entry: its tag, its data format, its position in the Exif data, and its
 * values in whichever typed field suits the format, with nested entries kept in subIFD. ToString
 * chooses the field to print by switching on format. The array or string that matches format must
 * be set before ToString is called, or reading its length throws. The other value fields may stay
 * null.
 */
using System.Windows.Forms;

using System.Configuration.Install;
using Microsoft.Win32;
using System.Text;

namespace mpoView {
/// <summary>
/// IFDデータを保持するクラスです。
/// </summary>
class IfdData {
    /// <summary>ifdのタグ番号</summary>
    public tagId tag;
    /// <summary>ifdのデータ形式</summary>
    public paramFormat format;
    /// <summary>符号表現のデータの場合にtrueになります。</summary>
    public bool isSignedParam;
    /// <summary> Exifデータの中での位置</summary>
    public long paramPos;
    /// <summary>バイト列形式の値</summary>
    public byte[] paramByte;
    /// <summary>uint16形式の値</summary>
    public ushort[] paramUShort;
    /// <summary>uint32形式の値</summary>
    public uint[] paramUInt;
    /// <summary>浮動小数点数値形式の値</summary>
    public float[] paramFloat;
    /// <summary>倍精度浮動小数点数値形式の値</summary>
    public double[] paramDouble;
    /// <summary>有理数形式の値</summary>
    public uint[,] paramRational;
    /// <summary>文字列形式の値</summary>
    public string paramString;
    /// <summary>サブIFD情報</summary>
    public IfdData[] subIFD;

    /// <summary>ファイル内のIFDデータに関連して使用されるデータ形式の識別子</summary>
    public enum paramFormat {
        /// <summary>
        /// Later members count up by one from here, so ascii is 2, unsigned16bit is 3 and
        /// signedDouble is 12.
        /// </summary>
        unsigned8bit = 1,
        ascii = 2,
        unsigned16bit,
        unsigned32bit,
        unsignedRational,
        signed8bit,
        undefined,
        signed16bit,
        signed32bit,
        signedRational,
        signedFloat,
        signedDouble
    }
    /// <summary>ファイル内のIFDデータに関連して使用されるタグの識別子</summary>
    public enum tagId {
        /// <summary>サブIFDへのオフセット</summary>
        SubIFD = 0x8769,
        /// <summary>Exif-PrintにはInterOperability IFDも必要</summary>
        InterCompat = 0xA005,
        /// <summary>メーカーノートデータ</summary>
        MakerNote = 0x927C,
        /// <summary>製造者略号</summary>
        Maker = 0x010F,
    }
    /// <summary>
    /// 自分に格納している値を文字列化します。
    /// </summary>
    /// <returns>自分の値を文字列化したもの</returns>
    public override string ToString() {
        // The tag is written as four lowercase hex digits, so Maker (0x010F) becomes "id =
        // 0x010f".
        string ret = string.Format("id = 0x{0:x4}", (ushort)tag);

        System.Text.StringBuilder sb = new System.Text.StringBuilder();

        // Each case appends a newline and then the values, each led by a space. A format not
        // listed adds nothing, which leaves only the id line.
        switch (format) {
        case paramFormat.ascii:
            ret += "\n " + paramString;
            break;
        case paramFormat.unsigned8bit:
        case paramFormat.signed8bit:
        case paramFormat.undefined:
            // All byte-sized formats, undefined included, share paramByte and print as two
            // uppercase hex digits each, so {0x4D, 0x4D} gives " 4D 4D".
            for (int i = 0; i < paramByte.Length; i++) {
                sb.Append(string.Format(" {0:X2}", paramByte[i]));
            }
            ret += "\n" + sb.ToString();
            break;
        case paramFormat.unsigned16bit:
        case paramFormat.signed16bit:
            // Signed 16-bit values are read from the same unsigned array and printed as hex, so -1
            // shows as FFFF.
            for (int i = 0; i < paramUShort.Length; i++) {
                sb.Append(string.Format(" {0:X4}", paramUShort[i]));
            }
            ret += "\n" + sb.ToString();
            break;
        case paramFormat.unsigned32bit:
        case paramFormat.signed32bit:
            for (int i = 0; i < paramUInt.Length; i++) {
                sb.Append(string.Format(" {0:X8}", paramUInt[i]));
            }
            ret += "\n" + sb.ToString();
            break;
        case paramFormat.signedRational:
            // Column 0 is the numerator and column 1 the denominator. The cast to int shows a
            // stored 0xFFFFFFFF as -1, so a row {0xFFFFFFFF, 3} prints " -1/3".
            for (int i = 0; i < paramRational.GetLength(0); i++) {
                sb.Append(string.Format(" {0:D}/{1:D}", (int)paramRational[i, 0], (int)paramRational[i, 1]));
            }
            ret += "\n" + sb.ToString();
            break;
        case paramFormat.unsignedRational:
            for (int i = 0; i < paramRational.GetLength(0); i++) {
                // Without a cast both parts print as unsigned decimals, so a row {72, 1} gives "
                // 72/1".
                sb.Append(string.Format(" {0:D}/{1:D}", paramRational[i, 0], paramRational[i, 1]));
            }
            ret += "\n" + sb.ToString();
            break;
        case paramFormat.signedFloat:
            for (int i = 0; i < paramFloat.Length; i++) {
                // The "f" format uses the current culture's default number of decimals, so where
                // that is two, 1.5 prints as 1.50.
                sb.Append(string.Format(" {0:f}", paramFloat[i]));
            }
            ret += "\n" + sb.ToString();
            break;
        case paramFormat.signedDouble:
            for (int i = 0; i < paramDouble.Length; i++) {
                sb.Append(string.Format(" {0:f}", paramDouble[i]));
            }
            ret += "\n" + sb.ToString();
            break;
        }

        return ret;
    }
}
}
