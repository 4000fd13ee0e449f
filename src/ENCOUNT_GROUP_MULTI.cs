// One multi-monster group of an encounter tile: appear rate, most monsters and monster number.
public struct ENCOUNT_GROUP_MULTI
{
	public byte		appearRate;		// 出現確率
	public byte		cMaxMonster;	// 最大数
	public ushort	iMonster;		// モンスター番号
}
