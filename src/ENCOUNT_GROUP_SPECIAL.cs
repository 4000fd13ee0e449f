// The special group of an encounter tile: appear rate and the special party number.
public struct ENCOUNT_GROUP_SPECIAL
{
	public byte		appearRate;		// 出現確率
	public byte		iParty;			// パーティ番号
}
