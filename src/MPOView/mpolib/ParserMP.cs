/*
 * Turns the MP-format directory from ParserIFD into MPdesc records, one per image. The constructor
 * scans the directory: the image-count tag sizes the array after being checked against the number
 * of 16-byte records in the entry tag, and the entry tag then fills each record. Raw fields are
 * read in the segment's byte order, and offsets for every image after the first are made absolute
 * with startTIFF.
 */
using System;
using System.IO;
using System.Linq;

namespace mpoView {
    /// <summary>
    /// MPメタデータを解析するクラスです。
    /// </summary>
	class ParserMP {
		private IfdData[] ifd;
		private MPdesc[] mpd;

		/// <summary>
		/// 画像数を返す。
		/// </summary>
		public int 画像数 { get { return mpd.Length; } }
		/// <summary>
		/// MPエントリを返す。
		/// </summary>
		public MPdesc[] MPエントリ { get { return mpd; } }

		/// <summary>
		/// バイト配列の指定位置から符号なし32ビット整数値を読み込みます。
		/// </summary>
        private UInt32 readUInt( byte[] p, int index ) {
            // Little-endian data is read in place; big-endian data is copied out and reversed
            // first.
            if ( !isBigEndian ) return BitConverter.ToUInt32( p, index );

            byte[] b = new byte[4];
            Array.Copy( p, index, b, 0, 4 );
            Array.Reverse( b );
            return BitConverter.ToUInt32( b, 0 );
        }
        private bool isBigEndian;

		public ParserMP( IfdData[] ifd, uint startTIFF, bool isBigEndian ) {
			// IFDデータをパース・・・
			this.ifd = ifd;
            this.isBigEndian = isBigEndian;
            // まずMP表示データがあるか調べて抜く
            foreach ( var item in ifd ) {
                switch ( (UInt16)item.tag ) {
                    case 0xB000:    // バージョン・・・value=30 30 31 30 = "0010"
                        continue;
                    case 0xB001:    // 画像数
                        IfdData entries = ifd.FirstOrDefault( e => (UInt16)e.tag == 0xB002 );
                        // Each record is 16 bytes, so a 48-byte entry field holds 3 records, and
                        // an image count of 4 would be rejected with IOException.
                        uint entryCount = ( entries == null || entries.paramByte == null ) ? 0u : (uint)entries.paramByte.Length / 16;
                        if ( item.paramUInt == null || item.paramUInt.Length == 0 || item.paramUInt[0] > entryCount ) throw new IOException();
                        mpd = new MPdesc[item.paramUInt[0]];
                        continue;
                    case 0xB002:    // MPエントリ
                        break;
                    default:
                        continue;
                }

                // 画像分のループ
                for ( int idx = 0; idx < mpd.Length; idx++ ) {
                    MPdesc mp = new MPdesc();
                    mpd[idx] = mp;

                    // 個別フォーマット
                    uint rawAttribute = readUInt( item.paramByte, idx * 16 );
                    // The attribute word carries flags in bits 31, 30 and 29, a 3-bit value in
                    // bits 24 to 26, and a 24-bit code in the low bits. For example, 0x20030000
                    // sets only the bit-29 flag, with value 0 and code 0x030000.
                    mp.is従属親画像 = (rawAttribute & 0x80000000u) != 0;
                    mp.is従属子画像 = (rawAttribute & 0x40000000u) != 0;
                    mp.is代表画像 = (rawAttribute & 0x20000000u) != 0;
                    mp.データ形式 = ( (int)rawAttribute >> 24 ) & 7;
                    mp.種別コード = (MPdesc.MP種別)( rawAttribute & 0xffffff );

                    // ８バイト境界が固定で、末尾にゴミがつくらしい
                    mp.データサイズ = readUInt( item.paramByte, idx * 16 + 4 );

                    // The first image's offset is kept as read; the others have startTIFF added,
                    // which makes them absolute positions in the parsed stream.
                    mp.データオフセット = readUInt( item.paramByte, idx * 16 + 8 ) + ( idx == 0 ? 0 : startTIFF );
                }
            }
		}
	}
}
