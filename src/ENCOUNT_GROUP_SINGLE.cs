// One single-monster group of an encounter tile: appear rate, formation (range) and monster number.
public struct ENCOUNT_GROUP_SINGLE
{
	public int		appearRate;		// 出現確率
	public byte		iRange;			// 隊列
	public ushort	iMonster;		// モンスター番号
}
