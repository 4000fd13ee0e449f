// Bit-flag numbers of the save data's save bits.
public static class BF_DQ
{
	public const int BF_DQ_ENCOUNT_METAL_UP = 130;		// メタル系出現率アップ
}
