using System;
using UnityEngine;

[System.Serializable]
public class mgCTexture : CppClass
{
	// TEX1 の MMAG / MMIN のビット
	private const ulong TEX1_MMAG_MASK = 0x20ul;
	private const ulong TEX1_MMIN_MASK = 0x1C0ul;

	public short block;		// ブロックイメージの時のブロック数(b)
	public short width;		// 普通のイメージの時の幅
	public short height;		// 普通のイメージの時の高さ
	public short depth;		// 普通のイメージの時の深さ
    public int image_size;	// イメージのサイズ(byte)
	public short clut_size;	// CLUT の要素数
	public byte clut_num;		// CLUT の数
	public byte active_clut;	// 使用中のCLUT
	public short top_cbp0;		// image の top_bp は image_addr, img_width - TEX0
	public short conv;
	
	public sceGsTex0 TEX0;
	public sceGsTex1 TEX1;
	public sceGsClamp CLAMP;
	
	public new string name;
    public ushort vram_size;
    public short send_vram;
    public bool cancel_reload;
	
	public object[] image_data = new object[4];	// イメージへのポインタ(imageのとこに入っている)
	public object clut_data;		// CLUT へのポインタ(clut)
	public mgCTexture next;		// サーチ用リンクリスト

	public mgCTexture()
	{
		Initialize();
	}
	
	/// <summary>
	/// Bilinear処理を指示する関数
	/// </summary>
	/// <remarks>
	/// 個々の描画には、bilinear, nearestタイプの描画があって、
	/// 処理経路が別になる箇所はs2，ps2ではここで行われている。
	/// しかし、Unityへ持ってきた時に、ここにもリマスター目的のbilinear番がきた。
	/// 現状としてはポエムプログラムであるため、できれば削除したいが．．
	/// 既存資産にある目的があるかもしれないので．．
	/// </remarks>
	/// <param name="flag">flag bit 00 / 01</param>
	public void Bilinear(int flag)
	{
		ulong bp;

		bp = TEX1.tex1 << (64 - 5);	// TEX1_MXL のチェック
		bp = bp >> (64 - 3);		// TEX1_MXL のチェック
		if (bp == 0) {	// mipmap なし
			if ((flag == 1) || (flag == 2)) {
				bp = TEX1.tex1 & ~TEX1_MMAG_MASK;
				bp |= 0x20ul;					// 拡大 = bilinear
				bp &= ~TEX1_MMIN_MASK;
				bp |= 0x40ul;					// 縮小 = bilinear
			}
			if (flag == 0) {
				bp = TEX1.tex1 & ~TEX1_MMAG_MASK;	// 拡大 = nearest
				bp &= ~TEX1_MMIN_MASK;				// 縮小 = nearest
			}
		}
		else {				// mipmap あり
			if (flag == 2) {
				bp = TEX1.tex1 & ~TEX1_MMAG_MASK;
				bp |= 0x20ul;					// 拡大 = bilinear
				bp &= ~TEX1_MMIN_MASK;
				bp |= 0x140ul;					// 縮小 = LINEAR_MIPMAP_LINEAR
			}
			if (flag == 1) {
				bp = TEX1.tex1 & ~TEX1_MMAG_MASK;
				bp |= 0x20ul;					// 拡大 = bilinear
				bp &= ~TEX1_MMIN_MASK;
				bp |= 0x100ul;					// 縮小 = LINEAR_MIPMAP_NEAREST
			}
			if (flag == 0) {
				bp = TEX1.tex1 & ~TEX1_MMAG_MASK;	// 拡大 = nearest
				bp &= ~TEX1_MMIN_MASK;
				bp |= 0x80ul;					// 縮小 = NEAREST_MIPMAP_NEAREST
			}
		}
		TEX1.tex1 = bp;
	}

	/// <summary>
	/// テクスチャ情報を初期化する
	/// </summary>
	/// <remarks>mg_texture.c 99:TYPE m_init( TYPE this )</remarks>
	public void Initialize()
	{
		this.name = null;
		this.block = -1;		// 未登録は block が -1
		
		for( ulong area = 0; area < 4; area++ )
		{
			this.image_data[area] = null;
		}
		this.clut_data = null;

		this.CLAMP.clamp = 0ul;
		this.TEX1.tex1 = 0ul;
		this.TEX0.tex0 = 0ul;

		// WMS = CLAMP, WMT = CLAMP
		ulong clamp = this.CLAMP.clamp;
		clamp = (clamp & ~0x3ul) | 0x1ul;
		clamp = (clamp & ~0xCul) | 0x4ul;
		this.CLAMP.clamp = clamp;

		this.depth = 0;
		this.height = 0;
		this.width = 0;
		this.conv = 0;
		this.vram_size = 0;
		this.image_size = 0;
		this.clut_size = 0;
		this.clut_num = 0;
		this.active_clut = 0;
		this.top_cbp0 = 0;
		this.next = null;
		this.send_vram = 0;
	}
}
