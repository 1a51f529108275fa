/*
 * Holds the fields of one MP Entry in a multi-picture file: the dependent-parent, dependent-child
 * and representative flags, the data format, the type code, and the image's data size and offset.
 * ToString turns these into one line per field for display. It names the type code when the code
 * matches an enum member and writes unknown otherwise.
 */
using System.Text;

namespace mpoView {
/// <summary>
/// MultiPhotoのMPExt.MP_Entryの1エントリのデータを保持するクラス
/// </summary>
class MPdesc {
    /// <summary>MP種別コード。モニタ表示クラス、マルチビュー個別画像</summary>
    public enum MP種別 {
        /// <summary>BaselineMP主画像。2D画像など単一で使用される種別コード。</summary>
        BaselineMP主画像 = 0x30000,
        /// <summary>モニタ表示用画像クラス１</summary>
        モニタ表示用クラス1 = 0x10001,
        /// <summary>モニタ表示用画像クラス２</summary>
        モニタ表示用クラス2 = 0x10002,
        /// <summary>マルチビュー個別画像（パノラマ）</summary>
        マルチビュー個別画像パノラマ = 0x20001,
        /// <summary>マルチビュー個別画像（立体視）</summary>
        マルチビュー個別画像立体視 = 0x20002,
        /// <summary>マルチビュー個別画像（マルチアングル）</summary>
        マルチビュー個別画像マルチアングル = 0x20003,
        /// <summary>未定義種別</summary>
        未定義種別 = 0x000,
    }
    /// <summary>従属親画像情報フラグ</summary>
    public bool is従属親画像;
    /// <summary>従属子画像情報フラグ</summary>
    public bool is従属子画像;
    /// <summary>代表画像情報フラグ</summary>
    public bool is代表画像;
    /// <summary>データ形式</summary>
    public int データ形式;
    /// <summary>MP種別コード</summary>
    public MP種別 種別コード;
    /// <summary>データサイズ</summary>
    public uint データサイズ;
    /// <summary>データオフセット</summary>
    public uint データオフセット;

    /// <summary>
    /// このインスタンスの値を文字列化したものを返します。
    /// </summary>
    /// <returns>このインスタンスの値</returns>
    public override string ToString() {
        StringBuilder sb = new StringBuilder();

        // Each flag is written as 1 or 0 rather than True or False.
        sb.Append("従属親画像フラグ = " + (is従属親画像 ? "1" : "0") + "\n");
        sb.Append("従属子画像フラグ = " + (is従属子画像 ? "1" : "0") + "\n");
        sb.Append("代表画像フラグ = " + (is代表画像 ? "1" : "0") + "\n");
        sb.Append("データ形式 = " + データ形式 + "\n");
        sb.Append("種別コード = ");
        // Only the listed enum members get a name. Any other code read into the field, such as
        // 0x20004, falls to the default case and prints unknown.
        switch (種別コード) {
        case MP種別.BaselineMP主画像:
            sb.Append("BaselineMP主画像");
            break;
        case MP種別.未定義種別:
            sb.Append("未定義種別");
            break;
        case MP種別.モニタ表示用クラス1:
            sb.Append("モニタ表示用クラス1");
            break;
        case MP種別.モニタ表示用クラス2:
            sb.Append("モニタ表示用クラス2");
            break;
        case MP種別.マルチビュー個別画像パノラマ:
            sb.Append("マルチビュー個別画像パノラマ");
            break;
        case MP種別.マルチビュー個別画像立体視:
            sb.Append("マルチビュー個別画像立体視");
            break;
        case MP種別.マルチビュー個別画像マルチアングル:
            sb.Append("マルチビュー個別画像マルチアングル");
            break;
        default:
            sb.Append("unknown");
            break;
        }

        sb.Append("\n");
        // Size and offset are shown in lowercase hex without padding, so 6912 prints as 0x1b00.
        sb.Append("データサイズ = 0x" + データサイズ.ToString("x") + "\n");
        // The last line has no trailing newline, unlike the lines above it.
        sb.Append("データオフセット = 0x" + データオフセット.ToString("x"));

        return sb.ToString();
    }
}
}
