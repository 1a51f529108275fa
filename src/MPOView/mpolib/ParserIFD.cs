/*
 * Reads the Exif (APP1) and MP-format (APP2) segment payloads from a stream and turns their
 * TIFF-style image file directories into IfdData arrays. Each public entry point checks a
 * signature and sets the byte order and startTIFF. It then moves to the first directory and calls
 * parseIFD. parseIFD reads 12-byte entries and takes each value either from the entry itself or
 * from an offset counted from startTIFF. It also recurses into sub-directories and maker notes.
 * The openTags set is shared with the nested maker-note parsers, so a tag that is already open
 * higher up the recursion is not entered again. parseAPP2 passes its directory to ParserMP and
 * returns that parser's MPdesc entries.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace mpoView {
    /// <summary>
    /// IFDブロックから情報を解析するクラスです。
    /// </summary>
	class ParserIFD {
        /// <summary>
        /// Every value is read from this stream, and every out-of-line value is reached by seeking
        /// it, so parsing moves its position freely.
        /// </summary>
        private Stream ms;
        /// <summary>
        /// Comes from the constructor and is replaced whenever parseIFD meets the Maker tag, so a
        /// MakerNote entry later in the same tree is parsed with that maker's layout.
        /// </summary>
        private string maker;
        /// <summary>
        /// Set by each parse entry point from the "MM" mark; the read helpers reverse bytes when it
        /// is true, which gives the right value on a little-endian host where BitConverter reads
        /// low byte first.
        /// </summary>
        private bool isBigEndian;
        /// <summary>
        /// Absolute stream position that directory offsets are counted from; seekIFD adds it to
        /// every offset read from an entry.
        /// </summary>
        private uint startTIFF;
        // 解析中の入れ子IFDを示すタグ
        private HashSet<IfdData.tagId> openTags = new HashSet<IfdData.tagId>();

        // イメージファイルディレクトリの各要素を解析して返します。
        public ParserIFD( Stream ms, string maker ) {
            // The constructor does not move the stream; the caller must place it at the segment
            // identifier before calling parseAPP1 or parseAPP2, or at the maker note before
            // calling parseMakernote.
            this.ms = ms;
            this.maker = maker;
        }

        // 指定した長さだけアライメント済み文字列を読み込みます。
		private string readString( int length ) {
            // Reads a fixed-width field and then drops all trailing zero bytes, so "NIKON" padded
            // with three zeros to 8 bytes comes back as "NIKON".
            byte[] b = new byte[length];
            ms.Read( b, 0, length );
            // 削るべきゼロの文字数をカウント
            for ( int i = length - 1; i >= 0; i-- ) {
                if ( b[i] == 0 ) length--; else break;
            }
            // 削ると結果が0文字なら短縮した
            if ( length <= 0 ) return string.Empty;
            return Encoding.ASCII.GetString( b, 0, length );
        }
        // 指定した長さだけシーク読み飛ばしします。
        private void readSkip( int length ) {
            // A negative length seeks backwards, which happens when a header offset is smaller
            // than the bytes already read.
            if ( length == 0 ) return;
            // 読み飛ばしだけは相対移動でCanSeekのチェックをしない
            ms.Seek( length, SeekOrigin.Current );
        }

        // 要素数と要素サイズがストリームに収まるか検査します。
        private void checkCount( int count, int size ) {
            // A negative count comes from a 32-bit count above int.MaxValue cast to int. The
            // product is taken as long so it cannot overflow; for example, a count of 0x20000000
            // with 8-byte items is 4 GiB, which is larger than any stream here and throws.
            if ( count < 0 || (long)count * size > ms.Length ) throw new IOException();
        }

        // バイトを読み込みます。
        private byte readByte() {
            int b = ms.ReadByte();
            // ReadByte returns -1 at the end of the stream, and this helper turns that into an
            // IOException instead of a byte value.
            if ( b == -1 ) throw new IOException();
            return (byte)b;
        }
        // 符号なし16ビット整数値を読み込みます。
        private ushort readUShort() {
            byte[] b = new byte[2];
            ms.Read( b, 0, 2 );
            // With "MM" data the bytes 00 2A are reversed to 2A 00, which BitConverter reads on a
            // little-endian host as 42.
            if ( isBigEndian ) Array.Reverse( b );
            return BitConverter.ToUInt16( b, 0 );
        }
        // 符号なし32ビット整数値を読み込みます。
        private uint readUInt() {
            byte[] b = new byte[4];
            ms.Read( b, 0, 4 );
            if ( isBigEndian ) Array.Reverse( b );
            return BitConverter.ToUInt32( b, 0 );
        }
        // バイトの配列を読み込みます。
        private void readByteArray( byte[] dst ) {
            ms.Read( dst, 0, dst.Length );
        }
        // 符号なし16ビット整数値の配列を読み込みます。
        private void readUShortArray( ushort[] dst ) {
            byte[] buf = new byte[dst.Length * 2];

            ms.Read( buf, 0, buf.Length );
            // The whole array is read in one call, then converted two bytes at a time; i >> 1
            // turns the byte offset into the element index.
            for ( int i = 0; i < buf.Length; i += 2 ) {
                if ( isBigEndian ) Array.Reverse( buf, i, 2 );
                dst[i >> 1] = BitConverter.ToUInt16( buf, i );
            }
        }
        // 符号なし32ビット整数値の配列を読み込みます。
        private void readUIntArray( uint[] dst ) {
            byte[] buf = new byte[dst.Length * 4];

            ms.Read( buf, 0, buf.Length );
            for ( int i = 0; i < buf.Length; i += 4 ) {
                if ( isBigEndian ) Array.Reverse( buf, i, 4 );
                dst[i >> 2] = BitConverter.ToUInt32( buf, i );
            }
        }
        // 浮動小数点数値の配列を読み込みます。
        private void readFloatArray( float[] dst ) {
            byte[] buf = new byte[dst.Length * 4];

            ms.Read( buf, 0, buf.Length );
            for ( int i = 0; i < buf.Length; i += 4 ) {
                if ( isBigEndian ) Array.Reverse( buf, i, 4 );
                dst[i >> 2] = BitConverter.ToSingle( buf, i );
            }
        }
        // 倍精度浮動小数点数値の配列を読み込みます。
        private void readDoubleArray( double[] dst ) {
            byte[] buf = new byte[dst.Length * 8];

            ms.Read( buf, 0, buf.Length );
            for ( int i = 0; i < buf.Length; i += 8 ) {
                if ( isBigEndian ) Array.Reverse( buf, i, 8 );
                dst[i >> 3] = BitConverter.ToDouble( buf, i );
            }
        }
        // 分数値の配列を読み込みます。
        private void readRationalArray( uint[,] dst ) {
            byte[] buf = new byte[dst.GetLength( 0 ) * 8];

            ms.Read( buf, 0, buf.Length );
            // Each rational is 8 bytes, a numerator followed by a denominator; each half is
            // reversed on its own and stored in row i >> 3, columns 0 and 1.
            for ( int i = 0; i < buf.Length; i += 8 ) {
                if ( isBigEndian ) {
                    Array.Reverse( buf, i, 4 );
                    Array.Reverse( buf, i + 4, 4 );
                }
                dst[i >> 3, 0] = BitConverter.ToUInt32( buf, i );
                dst[i >> 3, 1] = BitConverter.ToUInt32( buf, i + 4 );
            }
        }

        // 符号なし32ビット整数値をバイトの配列にコピーします。
        private byte[] convertUIntToBytes( byte[] dst, uint src, int length ) {
            // Unpacks values stored inside the 4-byte value field. readUInt has already turned
            // that field into a number, so the file's byte order is recovered by taking the high
            // byte first for big-endian data and the low byte first otherwise. For example, "MM"
            // bytes 41 42 00 00 become 0x41420000, giving 0x41 and then 0x42. A null dst gets a
            // new array, and length must not exceed 4.
            if ( dst == null ) dst = new byte[length];
            for ( int i = 0; i < length; i++ ) {
                if ( isBigEndian ) {
                    dst[i] = (byte)(src >> 24);
                    src <<= 8;
                }
                else {
                    dst[i] = (byte)src;
                    src >>= 8;
                }
            }
            return dst;
        }
        // 符号なし32ビット整数値を符号なし16ビット整数値の配列にコピーします。
        private ushort[] convertUIntToUShorts( ushort[] dst, uint src, int length ) {
            // Same idea for 16-bit values: the "MM" field 00 03 00 05 reads as 0x00030005 and
            // unpacks to 3 and then 5; length must not exceed 2.
            if ( dst == null ) dst = new ushort[length];
            for ( int i = 0; i < length; i++ ) {
                if ( isBigEndian ) {
                    dst[i] = (ushort)(src >> 16);
                    src <<= 16;
                }
                else {
                    dst[i] = (ushort)src;
                    src >>= 16;
                }
            }
            return dst;
        }

        // ExifのAPP1ブロックを解析してIFDデータを返します。
        public IfdData[] parseAPP1() {
            // ヘッダアレイ検査
            if ( !readString( 4 ).Equals( "Exif" ) ) return null;
            // Skips the two bytes that follow the four-character identifier.
            readSkip( 2 );

            // エンディアン
			isBigEndian = readString( 2 ).Equals( "MM" );
            // Skips the 2-byte TIFF magic number without checking it.
            readSkip( 2 );

            // IFDオフセット
            int offset = (int)readUInt();
            // TIFF開始位置をマークしてオフセットの基準にする
            startTIFF = (uint)ms.Position - 8;

            // IFDは32ビット符号+符号なしオフセットで
            // 常にヘッダ先頭からの位置を示す
            readSkip( offset - 8 );

            // IFDを解析
            return parseIFD();
        }

        // MPOのAPP2ブロックを解析してIFDデータを返します。
        public MPdesc[] parseAPP2() {
            // Default byte order, which stays in effect only for the signature read.
            isBigEndian = true;

            // MPフォーマットヘッダー検査
            const string MPFormatSign = "MPF";

			// The identifier field is 4 bytes; readString removes its trailing zeros before the
			// comparison.
			string id = readString( 4 );
			if ( !id.Equals( MPFormatSign ) ) return null;

            // エンディアンとIFDオフセット
            isBigEndian = readString( 2 ).Equals( "MM" );
            readSkip( 2 );
            int offset = (int)readUInt();
            // Same header layout and offset base as in parseAPP1.
            startTIFF = (uint)ms.Position - 8;

            readSkip( offset - 8 );

            // IFDを解析
            var result = parseIFD();
            // ParserMP copies this parser's startTIFF and byte order because the MP entry offsets
            // and values depend on both.
            ParserMP parser = new ParserMP( result, startTIFF, isBigEndian );

            // Null when the directory holds no image-count tag, because ParserMP creates its array
            // only when it sees that tag.
            return parser.MPエントリ;
        }

        // APP1メーカーノート
        public IfdData[] parseMakernote( uint startTIFF ) {
            // Any failure in a maker note is swallowed and gives null, so a damaged note does not
            // stop parsing of the outer directory.
            try {
                if ( maker.Equals( "FUJIFILM" ) ) {
                    // This layout begins with an 8-byte signature, is little-endian and counts
                    // offsets from the start of the note itself. After the signature and the
                    // 4-byte offset, 12 bytes have been read, so offset - 12 reaches the
                    // directory.
                    if ( readString( 8 ).Equals( "FUJIFILM" ) ) {
                        isBigEndian = false;
                        this.startTIFF = (uint)ms.Position - 8;
                        int offset = (int)readUInt();
                        readSkip( offset - 12 );
                        return parseIFD();
                    }
                } else if ( maker.Equals( "Nintendo" ) ) {
                    // This layout is big-endian, starts its directory right at the current
                    // position, and counts offsets from the outer TIFF header that is passed in.
                    isBigEndian = true;
                    this.startTIFF = startTIFF;
                    return parseIFD();
                }
            }
            catch ( Exception ) { }
            return null;
        }

        // 指定した位置にシークします。
        private void seekIFD( uint pos ) {
            // Offsets from entries are relative, so the base is added to turn them into absolute
            // positions.
            ms.Seek( pos + startTIFF, SeekOrigin.Begin );
        }

        // 現在のシーク中心のIFD情報を読み込みます。
        private IfdData[] parseIFD() {
            // The directory starts with a 2-byte entry count.
            int count = readUShort();

            long pos = ms.Position;
            // Each entry is 12 bytes, and a count that cannot fit in the rest of the stream is
            // rejected before the array is allocated.
            if ( (long)count * 12 > ms.Length - pos ) throw new IOException();
            IfdData[] data = new IfdData[count];

            for ( int i = 0; i < count; i++ ) {
                // The stream is seeked back to each entry's start because reading an out-of-line
                // value or a nested directory leaves it somewhere else.
                ms.Seek( pos, SeekOrigin.Begin );
                pos += 12;

                IfdData im = new IfdData();
                data[i] = im;

                // The entry layout is tag (2 bytes), format (2), count (4), and then a 4-byte
                // field that holds either the value or an offset to it.
                im.tag = (IfdData.tagId)readUShort();
                im.format = (IfdData.paramFormat)readUShort();
                int param_count = (int)readUInt();
                uint param_uint = readUInt();

                // Depends on the numeric order of the format enum: every format from signed8bit
                // upward counts as signed except undefined.
                if ( im.format >= IfdData.paramFormat.signed8bit && im.format != IfdData.paramFormat.undefined ) {
                    im.isSignedParam = true;
                }

                // Exifの先取り解析
                switch ( im.format ) {
                    case IfdData.paramFormat.ascii:
                        checkCount( param_count, 1 );
                        // Up to 4 characters fit inside the value field; longer strings are read
                        // from the offset, and paramPos records where their data starts.
                        if ( param_count <= 4 ) {
                            byte[] work = convertUIntToBytes( null, param_uint, param_count );
                            int param_length = work.Length;
                            // Only one trailing zero is dropped, so an inline "ABC" with its
                            // terminator (count 4) gives "ABC".
                            if ( work.Length > 0 && work[work.Length - 1] == 0 ) param_length--;
                            im.paramString = Encoding.ASCII.GetString( work, 0, param_length );
                        }
                        else {
                            seekIFD( param_uint );
                            im.paramPos = ms.Position;
                            im.paramString = readString( param_count );
                        }
                        break;

                    case IfdData.paramFormat.unsigned8bit:
                    case IfdData.paramFormat.signed8bit:
                    case IfdData.paramFormat.undefined:
                        checkCount( param_count, 1 );
                        im.paramByte = new byte[param_count];
                        // Up to 4 single-byte values fit in the value field.
                        if ( param_count <= 4 ) {
                            convertUIntToBytes( im.paramByte, param_uint, param_count );
                        }
                        else {
                            seekIFD( param_uint );
                            im.paramPos = ms.Position;
                            readByteArray( im.paramByte );
                        }
                        break;

                    case IfdData.paramFormat.unsigned16bit:
                    case IfdData.paramFormat.signed16bit:
                        checkCount( param_count, 2 );
                        im.paramUShort = new ushort[param_count];
                        // Two 16-bit values fill the 4-byte field, so three or more are read from
                        // the offset.
                        if ( param_count <= 2 ) {
                            convertUIntToUShorts( im.paramUShort, param_uint, param_count );
                        }
                        else {
                            seekIFD( param_uint );
                            im.paramPos = ms.Position;
                            readUShortArray( im.paramUShort );
                        }
                        break;

                    case IfdData.paramFormat.unsigned32bit:
                    case IfdData.paramFormat.signed32bit:
                        checkCount( param_count, 4 );
                        im.paramUInt = new uint[param_count];
                        // A single 32-bit value is the field itself.
                        if ( param_count <= 1 ) {
                            im.paramUInt[0] = param_uint;
                        }
                        else {
                            seekIFD( param_uint );
                            im.paramPos = ms.Position;
                            readUIntArray( im.paramUInt );
                        }
                        break;

                    case IfdData.paramFormat.unsignedRational:
                    case IfdData.paramFormat.signedRational:
                        checkCount( param_count, 8 );
                        im.paramRational = new uint[param_count, 2];
                        // At 8 bytes each, rationals never fit inline and are always read from the
                        // offset.
                        seekIFD( param_uint );
                        im.paramPos = ms.Position;
                        readRationalArray( im.paramRational );
                        break;

                    case IfdData.paramFormat.signedFloat:
                        checkCount( param_count, 4 );
                        im.paramFloat = new float[param_count];
                        if ( param_count <= 1 ) {
                            // The field's bits are reinterpreted as a float; GetBytes emits the
                            // already-converted number in host order, so ToSingle sees the same
                            // bits.
                            im.paramFloat[0] = BitConverter.ToSingle( BitConverter.GetBytes( param_uint ), 0 );
                        }
                        else {
                            seekIFD( param_uint );
                            im.paramPos = ms.Position;
                            readFloatArray( im.paramFloat );
                        }
                        break;

                    case IfdData.paramFormat.signedDouble:
                        checkCount( param_count, 8 );
                        im.paramDouble = new double[param_count];
                        // Doubles are 8 bytes and are always read from the offset.
                        seekIFD( param_uint );
                        im.paramPos = ms.Position;
                        readDoubleArray( im.paramDouble );
                        break;

                    default:
                        // For an unknown format, the entry keeps only its tag and format, and the
                        // tag handling below is skipped.
                        continue;
                }

                switch ( im.tag ) {
                    case IfdData.tagId.Maker:
                        // The maker string is kept so that a MakerNote entry parsed later picks
                        // its layout from it.
                        maker = im.paramString;
                        break;
                    case IfdData.tagId.SubIFD:
                    case IfdData.tagId.InterCompat:
                        // Add fails when the same tag is already open higher up the recursion,
                        // which stops directories that point back at an ancestor. Removing the tag
                        // in finally lets sibling directories with the same tag still be parsed.
                        if ( im.paramUInt == null || im.paramUInt.Length == 0 || !openTags.Add( im.tag ) ) break;
                        try {
                            seekIFD( im.paramUInt[0] );
                            im.subIFD = parseIFD();
                        }
                        finally {
                            openTags.Remove( im.tag );
                        }
                        break;
                    case IfdData.tagId.MakerNote:
                        // A value field of 4 or less is not followed. The nested parser shares
                        // this stream and openTags, and it receives this parser's startTIFF for
                        // layouts that count from the outer header.
                        if ( param_uint <= 4 || !openTags.Add( im.tag ) ) break;
                        try {
                            seekIFD( param_uint );
                            ParserIFD parser = new ParserIFD( ms, maker );
                            parser.openTags = openTags;
                            im.subIFD = parser.parseMakernote( startTIFF );
                        }
                        finally {
                            openTags.Remove( im.tag );
                        }
                        break;
                }

            }

            // The stream is left wherever the last read or nested parse put it.
            return data;
        }
	}
}
