// ゲーム全体の定数
// Game-wide constants: the number of player characters (the bag comes after them).
public static class ConstParam
{
	public const int GAME_PLAYER_NUM = 4;
}
