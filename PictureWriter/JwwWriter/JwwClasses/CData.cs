/*
 * Holds one figure's group, pen style, color, width, layer, group layer and flags, and exposes
 * them as an ordered sequence of name and byte pairs for writing.
 */
using System.Collections.Generic;

namespace PictureWriter.JwwWriter.JwwClasses
{
    internal class CData : JwdBaseControl<CData>
    {
        public uint m_lGroup;	// この図形が属しているグループ番号
        public byte m_nPenStyle;	// ペンスタイル(0〜16) 
        // ５、６：２点折線、多角形
        // ９、１０：文字枠囲み・中実なし、文字枠囲み・中実あり
        // １１～１６：点、線、円、円弧、楕円、楕円弧
        public ushort m_nPenColor;	// 色番号(1〜4)：道路内塗り用
        public ushort m_nPenWidth;	// ペン幅。ただし標準ペンは0xff。
        public ushort m_nLayer;	 // レイヤ番号(0〜15)
        public ushort m_nGLayer; // グループレイヤ番号(0〜15)
        public ushort m_sFlg;		// 各種フラグ

        /// <summary>
        /// Yields the seven fields in declaration order, each converted by Common.GetBytes. The
        /// overload is chosen by each field's type (byte, ushort or uint), so changing a field's
        /// type changes what is written for it.
        /// </summary>
        public override IEnumerator<KeyValuePair<string, object>> GetEnumerator()
        {
            yield return new KeyValuePair<string, object>("m_lGroup", Common.GetBytes(m_lGroup));
            yield return new KeyValuePair<string, object>("m_nPenStyle", Common.GetBytes(m_nPenStyle));
            yield return new KeyValuePair<string, object>("m_nPenColor", Common.GetBytes(m_nPenColor));
            yield return new KeyValuePair<string, object>("m_nPenWidth", Common.GetBytes(m_nPenWidth));
            yield return new KeyValuePair<string, object>("m_nLayer", Common.GetBytes(m_nLayer));
            yield return new KeyValuePair<string, object>("m_nGLayer", Common.GetBytes(m_nGLayer));
            yield return new KeyValuePair<string, object>("m_sFlg", Common.GetBytes(m_sFlg));
        }
    }
}
