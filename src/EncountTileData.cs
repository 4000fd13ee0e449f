/// <summary>
/// Reads one encounter tile record from a BytePtr. Load takes the fields strictly in the order
/// shown, reads padding into byte arrays, then fills five multi-monster groups, five single-monster
/// groups and one special group in place. With one byte per GetUInt8, two per GetUInt16 and four
/// per GetUInt32, a record is 16 + 20 + 20 + 2 + 6 = 64 bytes. ENCOUNT_SPECIAL_PARTY_INFO reads
/// four 4-byte group entries the same way.
/// </summary>
public class ENCOUNT_TILE
{
	public byte			level;				// 強さ
	public byte			iFirstAtkMagnify;	// 先制攻撃倍率
	public byte			iStepMagnify;		// 1歩進むごとの倍率
	public byte			twoGroupRate;		// 2グループ出現確率
	public byte			threeGroupRate;		// 3グループ出現確率
	public byte			cMaxMonster;		// このブロックでの出現モンスター種類数（マルチエンカウントを含む）
	public byte			time_band;			// 時間帯
	public uint			unique_id;			// ユニークID
	public byte[]		padding_8 = new byte[5];

	public ENCOUNT_GROUP_MULTI[] aMulti = new ENCOUNT_GROUP_MULTI[5];	// マルチモンスター設定
	public ENCOUNT_GROUP_SINGLE[] aSingle = new ENCOUNT_GROUP_SINGLE[5];	// シングルモンスター設定
	public ENCOUNT_GROUP_SPECIAL[] aSpecial = new ENCOUNT_GROUP_SPECIAL[1];	// 特殊モンスター設定
	public byte[]		padding_8_2 = new byte[2];
	public byte[]		padding_8_3 = new byte[4];

	
	public void Load(ref BytePtr data)
	{
		level				= data.GetUInt8();
		iFirstAtkMagnify	= data.GetUInt8();
		iStepMagnify		= data.GetUInt8();
		twoGroupRate		= data.GetUInt8();
		threeGroupRate		= data.GetUInt8();
		cMaxMonster			= data.GetUInt8();

		time_band			= data.GetUInt8();
		// Padding is read before unique_id even though that field is declared earlier; the read
		// order, not the declaration order, sets the layout.
		data.GetByteArray( padding_8 );
		unique_id			= data.GetUInt32();

		for( int i = 0; i < aMulti.Length; i++ )
		{
			aMulti[i].appearRate = data.GetUInt8();	// 出現確率
			aMulti[i].cMaxMonster = data.GetUInt8();	// 最大数
			aMulti[i].iMonster = data.GetUInt16();	// モンスター番号
		}

		for( int i = 0; i < aSingle.Length; i++ )
		{
			aSingle[i].appearRate = data.GetUInt8();	// 出現確率
			aSingle[i].iRange = data.GetUInt8();		// 隊列
			aSingle[i].iMonster = data.GetUInt16();	// モンスター番号
		}

		for( int i = 0; i < aSpecial.Length; i++ )
		{
			aSpecial[i].appearRate = data.GetUInt8();	// 出現確率
			aSpecial[i].iParty = data.GetUInt8();	// パーティ番号
		}

		data.GetByteArray( padding_8_2 );
		data.GetByteArray( padding_8_3 );
	}
}

public class ENCOUNT_SPECIAL_PARTY_INFO
{
	public struct DATA
	{
		public ushort 	iMonster;
		public byte 	iRange;
		public byte 	dummy;
	}

	public ENCOUNT_SPECIAL_PARTY_INFO.DATA[] aGroup = new ENCOUNT_SPECIAL_PARTY_INFO.DATA[4];

	public void	Load( ref BytePtr data )
	{
		// DATA is a struct, so each assignment writes straight into the array element.
		for( int i = 0; i < aGroup.Length; i++ )
		{
			aGroup[i].iMonster = data.GetUInt16();
			aGroup[i].iRange = data.GetUInt8();
			aGroup[i].dummy = data.GetUInt8();
		}
	}
}
