// Bits of an action's misc_flags.
public enum MISC_FLAG
{
	TARGET_RANDOM = 1,	// 対象をランダムに選ぶ
}
